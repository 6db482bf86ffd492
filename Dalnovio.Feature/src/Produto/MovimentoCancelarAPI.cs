/*
 * Carries only the movimento key for api_movimentocancelar, which is a separate entry from the
 * delete one.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_movimentocancelar")]
    public class MovimentoCancelarAPI : APIModel
    {
        public string movimento { get; set; }
    }
}
