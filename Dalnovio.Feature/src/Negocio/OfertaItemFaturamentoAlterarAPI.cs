/*
 * Model for changing a billing item inside an offer catalog. Quantity and base value are decimals
 * and finalidade is an int.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_OfertaItemFaturamentoAlterar")]
    public class OfertaItemFaturamentoAlterarAPI : APIModel
    {
        public string servicocatalogoitem { get; set; }
        public string servicocatalogo { get; set; }
        public string itemfaturamento { get; set; }
        public decimal quantidade { get; set; }
        public decimal valorbase { get; set; }
        public int finalidade { get; set; }		
    }  
}
