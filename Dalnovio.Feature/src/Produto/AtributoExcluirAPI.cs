/*
 * Carries only the atributo key for api_atributoexcluir under estoque.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_atributoexcluir")]
    public class AtributoExcluirAPI : APIModel
    {
        public string atributo { get; set; }
    }
}
