/*
 * Desktop list of PedidoItemMontagemEntity assemblies at the large window size, opening
 * PedidoItemMontagemViewEdit for edits. Prepare hides the new-record button while keeping alter
 * and remove. It then shows the Estabel. Solic., Pessoa Física and Vendedor columns only when the
 * matching Locacoes configuration flags are true. Constraints and conditions are left to the base
 * class.
 */
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Negocio
{
    public class PedidoItemMontagemViewBrowser : YodaViewBrowserEdit<PedidoItemMontagemEntity>
    {
        public override string GetCaption()
        {
            return "Montagem";
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new PedidoItemMontagemViewEdit();
        }

        public override void Prepare()
        {
            this.PrefWidth = MiscelaniaExtensionForm.Width_Large;
            this.PrefHeight = MiscelaniaExtensionForm.Height_Large;
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            // base.Prepare runs after the size and layout mode are set and before the LayoutView
            // buttons and columns are changed.
            base.Prepare();
            this.LayoutView.sb_new_record.Visible = false;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;

            // A new ConfiguracoesController is built on each Prepare, so the three flags are read
            // fresh every time.
            var expconfig = new ConfiguracoesController();
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Estabel. Solic.", expconfig.getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Pessoa Física", expconfig.getConfigurationBool(LocacoesConfig.UtilizaPaciente));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Vendedor", expconfig.getConfigurationBool(LocacoesConfig.UtilizaVendedor));
        }
    }
}
