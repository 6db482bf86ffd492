/*
 * Carries only the idcategoriaativo key for api_categoriaativoexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_categoriaativoexcluir")]
    public class CategoriaAtivoExcluirAPI : APIModel
    {
        public string idcategoriaativo { get; set; }
    }
}
