/*
 * A web-layout detail grid of contract-item reactivation occurrences, shown without an edit form.
 * Prepare hides the new, edit and remove buttons. When the framework raises an auto-save delete,
 * the row is deleted through OcorrenciaContratoController. RegisterConstraints pushes the
 * REATIVACAOLOCACAO value for observacao.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{

    public class OcorrenciaContratoReativacaoViewBrowserEditDetail : YodaViewBrowserEditDetail<OcorrenciaContratoReativacaoViewEntity>
    {
        public override string GetCaption()
        {
            return "Reativação de Item de Contrato";
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            // The layout mode is set before base.Prepare runs, so preparation happens in web mode.
            this.SetLayoutMode(YodaViewLayoutMode.Web);
            base.Prepare();
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;   
            this.LayoutView.sb_remove_record.Visible = false;
        }
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                // The sender is cast with as, so a sender of any other type reaches Delete as
                // null.
                return new OcorrenciaContratoController().Delete(a_sender as OcorrenciaContratoReativacaoViewEntity);
            }), YodaViewAutoSaveRule.Delete);
        }
        public override void RegisterConstraints(OcorrenciaContratoReativacaoViewEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            //Isso é uma visão secundaria, a inclusão é feita através da visão primária
            this.LayoutView.sb_new_record.Visible = false; 
            //Como usa a visão de detail. esse constraint realça as ocoorencias locação que forem de reativação
            this.PushConstraint("observacao", () => "REATIVACAOLOCACAO", true);
        }
    }
}
