/*
 * Binds the inherited BaseAtivoMultiploAPI fields to api_lancamentomultiploativonovo under
 * locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativonovo")]
    public class BaseAtivoMultiploNovoAPI : BaseAtivoMultiploAPI
    {
    }
}
