/*
 * Binds the inherited item fields to api_lancamentomultiploativoitemalterar under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativoitemalterar")]
    public class BaseAtivoMultiploItemAlterarAPI : BaseAtivoMultiploItemAPI
    {
    }
}
