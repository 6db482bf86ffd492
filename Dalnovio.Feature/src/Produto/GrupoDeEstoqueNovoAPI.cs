/*
 * Binds the inherited GrupoDeEstoqueAPI fields to api_grupodeestoquenovo under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupodeestoquenovo")]
    public class GrupoDeEstoqueNovoAPI : GrupoDeEstoqueAPI
    {
    }
}
