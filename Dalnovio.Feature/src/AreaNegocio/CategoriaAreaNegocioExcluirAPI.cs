/*
 * Payload for api_CategoriaAreaNegocioExcluir; it carries just the category key as text.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"locacoes", @"api_CategoriaAreaNegocioExcluir")]
    public class CategoriaAreaNegocioExcluirAPI : Dalnovio.API.APIModel
    {
        public System.String categoriaareanegocio { get; set; }
    }
}
