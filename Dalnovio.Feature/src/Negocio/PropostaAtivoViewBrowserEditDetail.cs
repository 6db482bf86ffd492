/*
 * Lists the equipment of a proposal. Rows are edited in PropostaAtivoViewEdit and deleted through
 * a fresh PropostaAtivoController, with infinite-scroll paging.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaAtivoViewBrowserEditDetail : YodaViewBrowserEditDetail<PropostaAtivoEntity>
    {


        public override string GetCaption()
        {
            return "Equipamento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A new PropostaAtivoViewEdit is built only when ViewEdit is null; otherwise the
            // existing one is returned.
            if (this.ViewEdit == null)
            {

                return new PropostaAtivoViewEdit();
            }
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Delete is the only action added to the base ones, and the cast expects the sender to
            // be a PropostaAtivoEntity.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return (new PropostaAtivoController()).Delete((PropostaAtivoEntity)a_sender);
            }), YodaViewAutoSaveRule.Delete);
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.InfiniteScroll;
        }

    }
}
