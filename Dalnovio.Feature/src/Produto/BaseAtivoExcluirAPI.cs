/*
 * Carries only the objetoservicobase key for api_objetoservicobaseexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_objetoservicobaseexcluir")]
    public class BaseAtivoExcluirAPI : APIModel
    {
        public string objetoservicobase { get; set; }
    }
}
