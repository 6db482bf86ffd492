/*
 * Binds the inherited item fields to api_lancamentomultiploativoitemnovo under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativoitemnovo")]
    public class BaseAtivoMultiploItemNovoAPI : BaseAtivoMultiploItemAPI
    {
    }
}
