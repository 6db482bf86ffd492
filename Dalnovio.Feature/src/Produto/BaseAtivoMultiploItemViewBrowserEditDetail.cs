/*
 * Detail grid captioned "Itens de lançamento múltiplo" that edits BaseAtivoMultiploItemEntity rows
 * and deletes them through BaseAtivoMultiploItemController.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploItemViewBrowserEditDetail : YodaViewBrowserEditDetail<BaseAtivoMultiploItemEntity>
    {
        public override string GetCaption()
        {
            return "Itens de lançamento múltiplo";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new BaseAtivoMultiploItemViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Under the Delete auto-save rule, each deletion builds a new controller and returns
            // its Delete result; the as-cast hands Delete null if the sender is of another type.
            base.RegisterRequestEvent((a_sender) =>
            {
                BaseAtivoMultiploItemController t_controller = new BaseAtivoMultiploItemController();
                return t_controller.Delete(a_sender as BaseAtivoMultiploItemEntity);
            }, YodaViewAutoSaveRule.Delete);
        }
    }
}
