/*
 * A browser for MotivoCancelamentoEntity that sets its caption and opens
 * MotivoCancelamentoViewEdit for editing.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.source.Negocio.mvc.view.edit.Proposta;

using System.Windows.Forms;

namespace Dalnovio.Feature.source.Negocio.mvc.view.browser.Proposta
{
    public class MotivoCancelamentoViewBrowser : YodaViewBrowserEdit<MotivoCancelamentoEntity>
    {

        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        public override string GetCaption()
        {
            return "Motivo Cancelamento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // The entity argument is ignored, and a new edit view is built on every call.
            return new MotivoCancelamentoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            // No actions are added beyond those the base registers.
            base.RegisterRequestsActions();
                        
        }
    }
}
