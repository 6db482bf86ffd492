/*
 * Carries only the movimentoitem key for api_movimentoitemexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_movimentoitemexcluir")]
    public class MovimentoItemExcluirAPI : APIModel
    {
        public string movimentoitem { get; set; }
    }
}
