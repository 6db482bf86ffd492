/*
 * Carries only the id for api_categoriadeprodutosexcluir under estoque.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_categoriadeprodutosexcluir")]
    public class CategoriaProdutoExcluirAPI : APIModel
    {
        public string id { get; set; }
    }
}
