/*
 * Browser of items sent under a contract, which opens EnvioProdutoViewEdit for editing. Deletions
 * are routed to EnvioProdutoController through an auto-save action.
 */
namespace Dalnovio.Feature.Contrato
{
    using System.Windows.Forms;
    using DevExpress.XtraLayout;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Common.Utils;
    using Dalnovio.Common.Resource;

    public class ItemContratoEnvioViewBrowserEditDetail : YodaViewBrowser<EnvioProdutoEntity>
    {
        public override string GetCaption()
        {
            return "Itens Enviados";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new EnvioProdutoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
           
            // The controller is a local captured by the delete lambda, so one instance serves
            // every delete from this browser. The row is cast with as, so a sender of another type
            // arrives as null.
            var Controller = new EnvioProdutoController();
            this.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender =>
            {
                return Controller.Delete(a_sender as EnvioProdutoEntity);
            }), YodaViewAutoSaveRule.Delete);
        }
    }
}
