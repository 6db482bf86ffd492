/*
 * Carries only the id for api_lancamentomultiploativoexcluir under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativoexcluir")]
    public class BaseAtivoMultiploExcluirAPI : APIModel
    {
        public string id { get; set; }
    }
}
