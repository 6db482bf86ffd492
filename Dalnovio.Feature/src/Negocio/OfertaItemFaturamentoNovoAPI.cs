/*
 * Model for adding a billing item to an offer catalog, with the same six fields as the change
 * model.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_OfertaItemFaturamentoNovo")]
    public class OfertaItemFaturamentoNovoAPI : APIModel
    {
         public string servicocatalogoitem { get; set; }
        public string servicocatalogo { get; set; }
        public string itemfaturamento { get; set; }
        public decimal quantidade { get; set; }
        public decimal valorbase { get; set; }
        public int finalidade { get; set; }		
    }  
}
