/*
 * Detail grid for OfertaItemFaturamentoEntity billing items. Editing reuses the current ViewEdit
 * when present, otherwise it builds an OfertaItemfaturamentoViewEdit, and deleting a row goes
 * through OfertaItemFaturamentoController.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class OfertaItemFaturamentoViewBrowserEditDetail : YodaViewBrowserEditDetail<OfertaItemFaturamentoEntity>
    {
        public override string GetCaption()
        {
            return "Itens de Faturamento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // The fallback instance is not stored in ViewEdit, so each call made while ViewEdit is
            // null returns a new one.
            if(this.ViewEdit == null)
                return new OfertaItemfaturamentoViewEdit();
            return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

	        // The as cast passes null to Delete when the sender is not an
	        // OfertaItemFaturamentoEntity.
	        this.RegisterRequestEvent(
				new YodaViewAutoSaveAction(
					a_sender =>
					{
						return new OfertaItemFaturamentoController().Delete(a_sender as OfertaItemFaturamentoEntity);
					}
				), 
				YodaViewAutoSaveRule.Delete
			);        
        }
    }
}
