/*
 * Lookup over offer billing items that lists the service and description of the related
 * ItemFaturamento, reached by dotted paths, plus the item's own quantity.
 */
namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaItemFaturamentoViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<OfertaItemFaturamentoEntity>
    {
        public OfertaItemFaturamentoViewLookup(Dalnovio.Framework.Yoda.IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup,  DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit,
            new string[] { "ItemFaturamento.servico", "ItemFaturamento.descricao", "quantidade" }, null)
        {
        }
    }
}
