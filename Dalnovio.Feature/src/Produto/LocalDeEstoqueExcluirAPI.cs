/*
 * Carries only the localdeestoque key for api_localdeestoqueexcluir under estoque.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_localdeestoqueexcluir")]
    public class LocalDeEstoqueExcluirAPI : APIModel
    {
        public string localdeestoque { get; set; }
    }
}
