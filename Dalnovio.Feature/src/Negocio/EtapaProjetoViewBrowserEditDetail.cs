/*
 * Detail grid for EtapaProjetoEntity rows, captioned as general notes. It uses the TreeHide grid
 * mode, reuses the current ViewEdit when present, and deletes rows through EtapaProjetoController.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class EtapaProjetoViewBrowserEditDetail : YodaViewBrowserEditDetail<EtapaProjetoEntity>
    {
        public override string GetCaption()
        {
            return "Observações Gerais";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Falls back to a new EtapaProjetoViewEdit, which is not stored in ViewEdit, whenever
            // none is assigned.
            if(this.ViewEdit == null)
                return new EtapaProjetoViewEdit();
            return this.ViewEdit;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

	        // The as cast hands null to the controller's Delete when the sender is not an
	        // EtapaProjetoEntity.
	        this.RegisterRequestEvent(
				new YodaViewAutoSaveAction(
					a_sender =>
					{
						return new EtapaProjetoController().Delete(a_sender as EtapaProjetoEntity);
					}
				), 
				YodaViewAutoSaveRule.Delete
			);        
        }
    }
}
