/*
 * Lists the installments of an order item. Rows are edited in PedidoItemParcelaViewEdit and
 * deleted through PedidoItemParcelaController, with infinite-scroll paging.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemParcelaViewBrowserEditDetail : YodaViewBrowserEditDetail<PedidoItemParcelaEntity>
    {


        public override string GetCaption()
        {
            return "Parcelas";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Reuses the view edit already held and creates a new one only when none exists.
            if (this.ViewEdit == null)
                return new PedidoItemParcelaViewEdit();
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Registered after the base actions. Each delete builds a fresh controller.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return (new PedidoItemParcelaController()).Delete((PedidoItemParcelaEntity)a_sender);
            }), YodaViewAutoSaveRule.Delete);
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.InfiniteScroll;
        }

    }
}
