/*
 * Shows follow-ups as an editable detail list captioned "Histórico" and opens FollowupViewEdit for
 * each record. It keeps the base request actions and adds the delete rule, which is routed to
 * FollowupController.Delete.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Followup
{
    public class FollowupViewBrowserEditDetail : YodaViewBrowserEditDetail<FollowupEntity>
    {
        public override string GetCaption()
        {
            return "Histórico";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new FollowupViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.RegisterRequestEvent((a_sender) => new FollowupController().Delete(a_sender as FollowupEntity), YodaViewAutoSaveRule.Delete);
        }
    }
}
