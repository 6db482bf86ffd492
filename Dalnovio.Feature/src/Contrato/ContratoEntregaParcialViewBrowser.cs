/*
 * Builds the browse screen for ContratoEntregaParcialEntity rows. It sets the caption and desktop
 * layout, applies access permissions, and filters rows by establishment through the authentication
 * controller's expression. It shows the Paciente column only when the rental configuration enables
 * patients.
 */
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class ContratoEntregaParcialViewBrowser : YodaViewBrowserEdit<ContratoEntregaParcialEntity>
    {
        
        public override string GetCaption()
        {
            return "Contrato de Entrega Parcial";
        }
        /// <summary>
        /// Returns a new ContratoEntregaParcialViewEdit on each call, whatever entity is passed in.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ContratoEntregaParcialViewEdit();
        }

        public override void RegisterConstraints(ContratoEntregaParcialEntity a_entity)
        {
            base.RegisterConstraints(a_entity);            
            // Prepare sets this same button visible, so its final state depends on which of the
            // two runs last.
            this.LayoutView.sb_new_record.Visible = false;       
        }

        public override bool NeedViewEdit()
        {
            return false;
        }        
        public override void Prepare()
        {
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;

            var configura = new ConfiguracoesController();
            // bool.Parse throws FormatException if the stored setting is not true or false text;
            // "False" is passed as the fallback value.
            var utilizaPaciente = bool.Parse(configura.getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes));

            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", utilizaPaciente);

        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            var acessoPerfilUsuario = new AcessoPerfilUsuarioController();  // Controller responsável por pegar as novas permissões de acesso
            // The permissions are read for the OrdemServico module and applied to this layout
            // view.
            acessoPerfilUsuario.ReturnPermissoes(ModuloAcessoPerfilUsuario.OrdemServico, this.LayoutView);
        }
        public override void RegisterConditions(ContratoEntregaParcialEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<ContratoEntregaParcialEntity>("Estabelecimento", false));
        }
    }
}
