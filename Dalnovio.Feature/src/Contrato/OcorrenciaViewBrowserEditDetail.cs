using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Suspension list restricted to rows whose situation is not 'Ativo'.
    /// </summary>
    public class OcorrenciaViewBrowserEditDetail : YodaViewBrowserEditDetail<OcorrenciaViewEntity>
    {
        public override string GetCaption()
        {
            return "Suspensão";
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            // The layout mode has to be set before base.Prepare.
            this.SetLayoutMode(YodaViewLayoutMode.Web);
            base.Prepare();
            // Hidden after base.Prepare, which could otherwise show them again.
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = false;
            this.LayoutView.sb_remove_record.Visible = false;
        }
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return new OcorrenciaContratoController().Delete(a_sender as OcorrenciaViewEntity);
            }), YodaViewAutoSaveRule.Delete);
        }
        public override void RegisterConstraints(OcorrenciaViewEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            
            //Isso é uma visão secundaria, a inclusão é feita através da visão primária
            this.LayoutView.sb_new_record.Visible = false;
            //Como usa a visão de detail. esse constraint realça as ocoorencias locação que forem de suspensão
            this.PushConstraint("observacao", () => "SUSPENSAOLOCACAO", true);
            //Essa visão mostrará somente suspensões inativa
            this.PushCondition(new YodaExpConditionDifferent<OcorrenciaViewEntity>("situacao","'Ativo'"));
        }
    }
}
