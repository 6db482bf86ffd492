/*
 * Detail grid of the technical services on a service order. Each row is edited in an
 * OrdemServicoItemViewEdit, and deletions go through OrdemServicoItemController.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoItemViewBrowserEditDetail : YodaViewBrowserEditDetail<OrdemServicoItemEntity>
    {
        public override string GetCaption()
        {
            return "Serviços Técnicos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new OrdemServicoItemViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Deletion is registered after the base actions, under the Delete rule. A sender that
            // isn't an OrdemServicoItemEntity reaches Delete as null.
            this.RegisterRequestEvent(
                new YodaViewAutoSaveAction((object a_sender) =>
                {
                    return new OrdemServicoItemController().Delete(a_sender as OrdemServicoItemEntity);
                })
                , YodaViewAutoSaveRule.Delete);
        }
    }
}
