/*
 * Payload for api_AreaNegocioEstadoExcluir; only the state key, as a string, is sent.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"servicos", @"api_AreaNegocioEstadoExcluir")]
    public class AreaNegocioEstadoExcluirAPI : Dalnovio.API.APIModel
    {
        public System.String negociooperacaoestado { get; set; }
    }
}
