using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{

    /// <summary>
    /// Read-only list of suspensions of contract items. Rows are deleted through the shared
    /// occurrence controller.
    /// </summary>
    public class OcorrenciaContratoViewBrowserEditDetail : YodaViewBrowserEditDetail<OcorrenciaContratoViewEntity>
    {
        public override string GetCaption()
        {
            return "Suspensões(Ocorrência de Contrato)";
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            // The layout mode is set before base.Prepare so the base setup uses it.
            this.SetLayoutMode(YodaViewLayoutMode.Web);
            base.Prepare();
            // Hidden after base.Prepare so the base setup cannot make these buttons visible again.
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;   
            this.LayoutView.sb_remove_record.Visible = false;
        }
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return new OcorrenciaContratoController().Delete(a_sender as OcorrenciaContratoViewEntity);
            }), YodaViewAutoSaveRule.Delete);
        }
        public override void RegisterConstraints(OcorrenciaContratoViewEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            //Isso é uma visão secundaria, a inclusão é feita através da visão primária
            this.LayoutView.sb_new_record.Visible = false; 
            //Como usa a visão de detail. esse constraint realça as ocoorencias locação que forem de suspensão
            this.PushConstraint("observacao", () => "SUSPENSAOLOCACAO", true);
        }
    }
}
