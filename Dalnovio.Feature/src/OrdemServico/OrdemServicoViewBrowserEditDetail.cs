/*
 * Detail grid of service orders that uses the same caption and OrdemServicoViewEdit as the main
 * browser. RegisterRequestsActions hides the new-record button, wires deletion to
 * OrdemServicoController and applies OrdemServico permissions. Prepare shows the patient column
 * according to configuration and sets a large preferred size.
 */
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoViewBrowserEditDetail : YodaViewBrowserEditDetail<OrdemServicoEntity>
    {

        public AcessoPerfilUsuarioController AcessoController { get; private set; }
        private List<AcessoPerfilUsuarioEntity> Permissoes { get; set; }

        public override string GetCaption()
        {
            return "Ordem de Serviço";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new OrdemServicoViewEdit(false);
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // Hidden here rather than in Prepare, so this line needs LayoutView to exist already
            // when actions are registered.
            this.LayoutView.sb_new_record.Visible = false;

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return new OrdemServicoController().Delete(a_sender as OrdemServicoEntity);
            }), YodaViewAutoSaveRule.Delete);

            GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            AcessoController = new AcessoPerfilUsuarioController();

            AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.OrdemServico, this.LayoutView);
        }

        public override void Prepare()
        {
            base.Prepare();

            // The setting is read as text, with "False" as the default. bool.Parse accepts only
            // true or false in any letter case and throws FormatException on anything else.
            bool UtilizaPaciente = bool.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes));

            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente - Nome", UtilizaPaciente);
            this.PrefHeight = Common.Utils.MiscelaniaExtensionForm.Height_Large;
            this.PrefWidth = Common.Utils.MiscelaniaExtensionForm.Width_Large;
        }

    }
}
