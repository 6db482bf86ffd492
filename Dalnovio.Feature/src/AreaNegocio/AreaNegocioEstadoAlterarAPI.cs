/*
 * Payload for api_AreaNegocioEstadoAlterar in the servicos group: the state key and its parent key
 * as strings, a name, integer order, type and document type, and a decimal percentage.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"servicos", @"api_AreaNegocioEstadoAlterar")]
    public class AreaNegocioEstadoAlterarAPI : Dalnovio.API.APIModel
    {
        public System.String negociooperacaoestado { get; set; }
        public System.String negociooperacao { get; set; }
        public System.String nome { get; set; }
        public System.Int32 ordem { get; set; }
        public System.Int32 tipo { get; set; }
        public System.Int32 tipodocumento { get; set; }
        public System.Decimal percentualconclusao { get; set; }
    }
}
