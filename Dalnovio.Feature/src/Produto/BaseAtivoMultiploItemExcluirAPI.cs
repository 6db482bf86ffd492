/*
 * Carries only the id for api_lancamentomultiploativoitemexcluir under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativoitemexcluir")]
    public class BaseAtivoMultiploItemExcluirAPI : APIModel
    {
        public string id { get; set; }
    }
}
