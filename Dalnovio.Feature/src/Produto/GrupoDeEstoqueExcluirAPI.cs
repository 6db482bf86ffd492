/*
 * Binds api_grupodeestoqueexcluir under locacoes and inherits every GrupoDeEstoqueAPI field, not
 * just the key.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupodeestoqueexcluir")]
    public class GrupoDeEstoqueExcluirAPI : GrupoDeEstoqueAPI
    {
    }
}
