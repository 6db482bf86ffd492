/*
 * Detail browser for attachments inside an edit screen. It keeps the base request actions, gives
 * the alter-record button a download image, and registers a delete action. That action sends the
 * deleted entity through AnexoController.Delete.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.GED
{
    public class AnexoViewBrowserEditDetail : YodaViewBrowserEditDetail<AnexoEntity>
    {
        public override string GetCaption()
        {
            return "Anexos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AnexoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.LayoutView.sb_alter_record.Image = new ResourceImage().GetViewBrowser().Download();

            // Runs under the Delete auto-save rule, and the API result set is handed back to the
            // framework.
            RegisterRequestEvent((a_sender) =>
            {
                return new AnexoController().Delete(a_sender as AnexoEntity);
            }, YodaViewAutoSaveRule.Delete);
        }
    }
}
