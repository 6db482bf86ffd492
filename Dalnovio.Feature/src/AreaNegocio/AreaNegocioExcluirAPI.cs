/*
 * Payload for api_AreaNegocioExcluir, carrying only the business-area key as a string.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"servicos", @"api_AreaNegocioExcluir")]
    public class AreaNegocioExcluirAPI : Dalnovio.API.APIModel
    {
        public System.String areanegocio { get; set; }
    }
}
