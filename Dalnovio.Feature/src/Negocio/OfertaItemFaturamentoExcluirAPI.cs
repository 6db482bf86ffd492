/*
 * Model for deleting an offer billing item, which carries just that item's id.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_OfertaItemFaturamentoExcluir")]
    public class OfertaItemFaturamentoExcluirAPI : APIModel
    {
        public string servicocatalogoitem { get; set; }
    }   
}
