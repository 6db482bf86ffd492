/*
 * Detail grid captioned "Atributo" that edits AtributoEntity rows through AtributoViewEdit and
 * sends deletions to AtributoController.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class AtributoViewBrowserEditDetail : YodaViewBrowserEditDetail<AtributoEntity>
    {        
        public override string GetCaption()
        {
            return "Atributo";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AtributoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Added after the base registrations, this handler runs under the Delete auto-save
            // rule; a new controller is created per call and its Delete result becomes the
            // handler's result.
            base.RegisterRequestEvent((a_sender) =>
            {
                AtributoController t_controller = new AtributoController();
                return t_controller.Delete(a_sender as AtributoEntity);
            }, YodaViewAutoSaveRule.Delete);
        }
    }
}
