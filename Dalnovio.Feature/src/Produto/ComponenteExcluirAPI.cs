/*
 * Carries only the componente Guid for api_componenteexcluir under servicos.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_componenteexcluir")]
    public class ComponenteExcluirAPI : APIModel
    {
        public Guid componente { get; set; }
    }
}
