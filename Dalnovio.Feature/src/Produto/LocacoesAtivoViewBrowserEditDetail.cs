/*
 * Read-only detail list of rentals ("Locações") for LocacoesAtivoEntity: Prepare hides the new,
 * alter and remove buttons and shows the Paciente column only when the UtilizaPaciente setting is
 * true.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class LocacoesAtivoViewBrowserEditDetail : YodaViewBrowserEditDetail<LocacoesAtivoEntity>
    {
        public override string GetCaption()
        {
            return "Locações";
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            base.Prepare();

            LayoutView.sb_new_record.Visible = false;
            LayoutView.sb_alter_record.Visible = false;
            LayoutView.sb_remove_record.Visible = false;

            // As in the available-equipment detail, bool.Parse throws FormatException for any
            // stored text other than "True" or "False", so Prepare would stop before the column is
            // adjusted.
            bool utilizaPaciente =
                bool.Parse(
                    new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes)
                );

            LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", utilizaPaciente);
        }
    }
}
