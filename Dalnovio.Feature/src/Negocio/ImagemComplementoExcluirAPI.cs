/*
 * Carries only negocio_id, a Guid, for "locacoes" / "api_imagemcomplementoexcluir".
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_imagemcomplementoexcluir")]
    public class ImagemComplementoExcluirAPI : APIModel
    {

        public System.Guid negocio_id { get; set; }
    }
}
