/*
 * Detail grid for CondicaoPagamentoEntity rows, shown under the first-rental payment caption.
 * Editing reuses the current ViewEdit when one is set, and deleting a row is routed through
 * CondicaoPagamentoController.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class CondicaoPagamentoViewBrowerEditDetail : YodaViewBrowserEditDetail<CondicaoPagamentoEntity>
    {
        public override string GetCaption()
        {
            return "Forma de Pagamento - 1ª Locação";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A new CondicaoPagamentoViewEdit is created only when ViewEdit is null, and it is not
            // stored back, so each such call yields a fresh instance.
            if(this.ViewEdit == null)
                return new CondicaoPagamentoViewEdit();
            return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

	        // Under the Delete auto-save rule the removed row goes to the controller; the as cast
	        // gives null for a sender of any other type.
	        this.RegisterRequestEvent(
				new YodaViewAutoSaveAction(
					a_sender =>
					{
						return new CondicaoPagamentoController().Delete(a_sender as CondicaoPagamentoEntity);
					}
				), 
				YodaViewAutoSaveRule.Delete
			);        
        }
    }
}
