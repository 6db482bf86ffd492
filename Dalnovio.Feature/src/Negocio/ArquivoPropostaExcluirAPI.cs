/*
 * Carries only negocio_id, a Guid, for "locacoes" / "api_arquivopropostaexcluir".
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_arquivopropostaexcluir")]
    public class ArquivoPropostaExcluirAPI : APIModel
    {

        public System.Guid negocio_id { get; set; }
    }
}
