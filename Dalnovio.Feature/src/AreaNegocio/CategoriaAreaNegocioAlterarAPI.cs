/*
 * Payload for api_CategoriaAreaNegocioAlterar in the locacoes group, filled by
 * ParserToCategoriaAreaNegocioAlterarAPI with the key as text, the code and the description.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"locacoes", @"api_CategoriaAreaNegocioAlterar")]
    public class CategoriaAreaNegocioAlterarAPI : Dalnovio.API.APIModel
    {
        public System.String categoriaareanegocio { get; set; }
        public System.String codigo { get; set; }
        public System.String descricao { get; set; }
    }
}
