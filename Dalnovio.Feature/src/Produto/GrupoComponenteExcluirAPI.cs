/*
 * Carries only the grupodecomponente Guid for api_grupodecomponenteexcluir under servicos.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_grupodecomponenteexcluir")]
    public class GrupoComponenteExcluirAPI : APIModel
    {
        public Guid grupodecomponente { get; set; }
    }
}
