/*
 * Binds the inherited BaseAtivoMultiploAPI fields to api_lancamentomultiploativoalterar under
 * locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_lancamentomultiploativoalterar")]
    public class BaseAtivoMultiploAlterarAPI : BaseAtivoMultiploAPI
    {
    }
}
