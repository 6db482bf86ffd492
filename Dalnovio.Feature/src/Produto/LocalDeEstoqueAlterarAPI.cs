/*
 * Carries the fields for api_localdeestoquealterar in the estoque group, matching
 * LocalDeEstoqueNovoAPI; TipoLocalDeEstoque comes from the Negocio namespace.
 */
using Dalnovio.API;
using Dalnovio.Feature.Negocio;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_localdeestoquealterar")]
    public class LocalDeEstoqueAlterarAPI : APIModel
    {
        public string localdeestoque { get; set; }
        public string estabelecimento { get; set; }
        public string codigo { get; set; }
        public string nome { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool expedicao { get; set; }
        public TipoLocalDeEstoque tipo { get; set; }
    }
}
