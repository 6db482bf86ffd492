/*
 * Payload for api_AreaNegocioEstadoNovo, field for field the same as AreaNegocioEstadoAlterarAPI,
 * including the caller-supplied state key; only the routine named in the attribute differs.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"servicos", @"api_AreaNegocioEstadoNovo")]
    public class AreaNegocioEstadoNovoAPI : Dalnovio.API.APIModel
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
