/*
 * Binds the inherited GrupoDeEstoqueAPI fields to api_grupodeestoquealterar under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupodeestoquealterar")]
    public class GrupoDeEstoqueAlterarAPI : GrupoDeEstoqueAPI
    {
    }
}
