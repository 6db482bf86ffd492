/*
 * Lists the maintenance attributes as a detail grid under a fixed caption. Any row is edited in an
 * AtributoManutencaoViewEdit, and deletions are sent to AtributoManutencaoController.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
    public class AtributoManutencaoViewBrowserEditDetail : YodaViewBrowserEditDetail<AtributoManutencaoEntity>
    {
        public override string GetCaption()
        {
            return "Atributos a serem manutenidos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AtributoManutencaoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // The cast yields null when the sender isn't an AtributoManutencaoEntity, and that
            // null is what reaches Delete.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
                {
                    return new AtributoManutencaoController().Delete(a_sender as AtributoManutencaoEntity);
                }), YodaViewAutoSaveRule.Delete);
        }
    }
}
