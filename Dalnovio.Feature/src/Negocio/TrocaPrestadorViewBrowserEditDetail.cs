/*
 * Lists provider changes with infinite-scroll paging and adds a delete action that sends each row
 * to a new TrocaPrestadorController. GetViewEdit is not overridden, so editing follows the base
 * class.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;


namespace Dalnovio.Feature.Negocio
{
    class TrocaPrestadorViewBrowserEditDetail : YodaViewBrowserEditDetail<TrocaPrestadorEntity>
    {
        
        public override string GetCaption()
        {
            return "Trocas Prestador";
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                // The cast expects the sender to be a TrocaPrestadorEntity.
                return (new TrocaPrestadorController()).Delete((TrocaPrestadorEntity)a_sender);
            }), YodaViewAutoSaveRule.Delete);
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.InfiniteScroll;
        }

    }
}
