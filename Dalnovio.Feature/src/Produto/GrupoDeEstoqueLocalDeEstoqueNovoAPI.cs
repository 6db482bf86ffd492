/*
 * Binds the inherited link fields to api_grupodeestoquelocaldeestoquenovo under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupodeestoquelocaldeestoquenovo")]
    public class GrupoDeEstoqueLocalDeEstoqueNovoAPI : GrupoDeEstoqueLocalDeEstoqueAPI
    {
    }
}
