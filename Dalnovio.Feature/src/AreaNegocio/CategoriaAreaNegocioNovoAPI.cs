/*
 * Payload for api_CategoriaAreaNegocioNovo, built by ParserToCategoriaAreaNegocioNovoAPI; it has
 * the same three fields as the Alterar payload and differs only in the routine name.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"locacoes", @"api_CategoriaAreaNegocioNovo")]
    public class CategoriaAreaNegocioNovoAPI : Dalnovio.API.APIModel
    {
        public System.String categoriaareanegocio { get; set; }
        public System.String codigo { get; set; }
        public System.String descricao { get; set; }
    }
}
