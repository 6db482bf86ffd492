/*
 * Carries only the movimento key for api_movimentoexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_movimentoexcluir")]
    public class MovimentoExcluirAPI : APIModel
    {
        public string movimento { get; set; }
    }
}
