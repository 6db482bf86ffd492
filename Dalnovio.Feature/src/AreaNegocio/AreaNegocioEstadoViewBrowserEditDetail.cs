/*
 * Detail grid for the per-state rows of a business area. Records open in
 * AreaNegocioEstadoViewEdit, and deletions made in the grid are auto-saved through
 * AreaNegocioEstadoController.Delete.
 */
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.AreaNegocio
{
    public class AreaNegocioEstadoViewBrowserEditDetail : YodaViewBrowserEditDetail<AreaNegocioEstadoEntity>
    {
        public override string GetCaption()
        {
            return "Estado";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AreaNegocioEstadoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Added after the base actions are registered; whatever the controller's Delete
            // returns is handed back to the auto-save rule.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return new AreaNegocioEstadoController().Delete(a_sender as AreaNegocioEstadoEntity);
            }
            ), YodaViewAutoSaveRule.Delete);
        }
    }
}
