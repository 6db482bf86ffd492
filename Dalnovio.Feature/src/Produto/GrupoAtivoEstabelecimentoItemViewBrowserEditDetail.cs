/*
 * Detail grid captioned "Estabelecimentos" that edits GrupoAtivoEstabelecimentoItemEntity rows and
 * deletes them through GrupoAtivoEstabelecimentoItemController.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoItemViewBrowserEditDetail : YodaViewBrowserEditDetail<GrupoAtivoEstabelecimentoItemEntity>
    {
        public override string GetCaption()
        {
            return "Estabelecimentos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new GrupoAtivoEstabelecimentoItemViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Under the Delete auto-save rule, each deletion builds a new controller and returns
            // its Delete result; the as-cast hands Delete null if the sender is of another type.
            base.RegisterRequestEvent((a_sender) =>
            {
                GrupoAtivoEstabelecimentoItemController t_controller = new GrupoAtivoEstabelecimentoItemController();
                return t_controller.Delete(a_sender as GrupoAtivoEstabelecimentoItemEntity);
            }, YodaViewAutoSaveRule.Delete);
        }
    }
}
