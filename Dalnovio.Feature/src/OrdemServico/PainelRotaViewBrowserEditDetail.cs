/*
 * Shows a list of PainelRotaEntity records that the user cannot add to, change or remove. Prepare
 * hides those three buttons and shows the Paciente column only when the UtilizaPaciente setting is
 * on. RegisterConditions adds a filter on estabelecimento_id after the base conditions.
 */
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
    public class PainelRotaViewBrowserEditDetail : YodaViewBrowserEditDetail<PainelRotaEntity>
    {
        public override string GetCaption()
        {
            return "Painel de Rota";
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            base.Prepare();
            // This runs after base.Prepare, so these visibility changes apply to the layout the
            // base has already set up.
            LayoutView.sb_new_record.Visible = false;
            LayoutView.sb_alter_record.Visible = false;
            LayoutView.sb_remove_record.Visible = false;

            // The setting is read again on every Prepare call, so a changed configuration takes
            // effect the next time the browser is prepared.
            var utilizaPaciente = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaPaciente);
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", utilizaPaciente);
        }

        public override void RegisterConditions(PainelRotaEntity a_entity)
        {
            base.RegisterConditions(a_entity);

            PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<PainelRotaEntity>("estabelecimento_id", false));
        }
    }
}
