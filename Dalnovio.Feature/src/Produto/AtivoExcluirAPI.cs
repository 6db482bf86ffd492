/*
 * Carries only the objetoservico key for api_objetoservicoexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_objetoservicoexcluir")]
    public class AtivoExcluirAPI : APIModel
    {
        public string objetoservico { get; set; }
    }
}
