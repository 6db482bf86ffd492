/*
 * Binds the inherited link fields to api_grupodeestoquelocaldeestoqueexcluir under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupodeestoquelocaldeestoqueexcluir")]
    public class GrupoDeEstoqueLocalDeEstoqueExcluirAPI : GrupoDeEstoqueLocalDeEstoqueAPI
    {
    }
}
