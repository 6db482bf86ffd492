/*
 * Detail browser for a trip's service orders. Its editor is given an after-insert callback that
 * always reports OK. The browser itself runs its public afterinsert delegate when the AfterInsert
 * rule fires, so the caller must assign that delegate. Deletes go through
 * ViagemOrdemServicoController.
 */
using System;

using DevExpress.XtraGrid.Views.Grid;


using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;


namespace Dalnovio.Feature.Viagem
{
    public class ViagemOrdemServicoViewBrowserEditDetail : YodaViewBrowserEditDetail<ViagemOrdemServicoEntity>
    {
        public delegate void AfterInit();
        public delegate APIResultSet AfterInsert();

        /// <summary>
        /// Public hooks set by the code that creates this browser.
        /// </summary>
        public AfterInsert afterinsert = null;
        public ViagemEntity viagem = null;

        public AfterInit afterinit = null;

        public override string GetCaption()
        {
            return "Ordens de Serviço";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Each editor created here gets a callback that returns a result with Codigo "OK".
            return new ViagemOrdemServicoViewEdit { afterinsert = () => new APIResultSet { Codigo = "OK" } };
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.RegisterRequestEvent(delegate(Object a_sender)
            {
                return new ViagemOrdemServicoController().Delete(a_sender as ViagemOrdemServicoEntity);
            },
            YodaViewAutoSaveRule.Delete);
            // Calls the afterinsert field directly, so it throws NullReferenceException if the
            // field has not been assigned before an insert.
            this.RegisterRequestEvent(delegate(Object a_sender)
            {
                return afterinsert();
            },
            YodaViewAutoSaveRule.AfterInsert);
        }
    }
}
