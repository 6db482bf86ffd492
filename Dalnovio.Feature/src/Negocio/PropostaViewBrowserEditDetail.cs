/*
 * Lists proposals, editing each one in PropostaViewEdit and deleting through a new
 * PropostaController per request. Paging uses the base default.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaViewBrowserEditDetail : YodaViewBrowserEditDetail<PropostaEntity>
    {
        public override string GetCaption()
        {
            return "Propostas";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Reuses the held ViewEdit and builds a PropostaViewEdit only when none exists.
            if (this.ViewEdit == null)
            {

                return new PropostaViewEdit();
            }
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Delete is the only action added to the base registrations.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return (new PropostaController()).Delete((PropostaEntity)a_sender);
            }), YodaViewAutoSaveRule.Delete);
        }
    }
}
