/*
 * Carries only the id for api_lancamentomultiploativoprocessar under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativoprocessar")]
    public class BaseAtivoMultiploProcessarAPI : APIModel
    {
        public string id { get; set; }
    }
}
