/*
 * A detail grid of billing item lines under an offer. It reuses an existing edit view or creates a
 * new one, and it routes deletions through OfertaItemFaturamentoController.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraGrid.Columns;

namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaItemFaturamentoViewBrowserEditDetail : YodaViewBrowserEditDetail<OfertaItemFaturamentoEntity>
    {
        public override string GetCaption()
        {
            return "Itens de Faturamento";
        }
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // While ViewEdit is unset, each call returns a new view that is not stored.
            if (this.ViewEdit == null)
            {
                return new OfertaItemfaturamentoViewEdit();
            }
            return this.ViewEdit;
        }
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.RegisterRequestEvent(a_sender => new OfertaItemFaturamentoController().Delete(a_sender as OfertaItemFaturamentoEntity), YodaViewAutoSaveRule.Delete);
        }
    }
}
