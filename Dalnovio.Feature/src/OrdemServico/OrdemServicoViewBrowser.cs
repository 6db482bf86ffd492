/*
 * Desktop browser of service orders with the new-record button hidden. Prepare sizes the window,
 * shows or hides columns from configuration switches, and wires two extra buttons: one prints a
 * label for the selected order, the other undoes its closing (baixa) when the user's profile
 * allows it. RegisterRequestsActions wires deletion, creates the AcessoController that the undo
 * handler later reads, and applies OrdemServico permissions to the layout. RegisterConditions
 * filters rows by estabelecimento_id.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.API;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoViewBrowser : YodaViewBrowserEdit<OrdemServicoEntity>
    {
        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        private List<AcessoPerfilUsuarioEntity> Permissoes { get; set; }

        /// <summary>
        /// Each read builds a new ConfiguracoesController, so every configuration lookup in Prepare
        /// uses a fresh instance.
        /// </summary>
        private ConfiguracoesController ConfigController
        {
            get
            {
                return new ConfiguracoesController();
            }
        }

        public override string GetCaption()
        {
            return "Ordem de Serviço";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new OrdemServicoViewEdit(false);
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            this.PrefWidth = MiscelaniaExtensionForm.Width_Large;
            this.PrefHeight = MiscelaniaExtensionForm.Height_Large;

            SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();

            this.LayoutView.sb_new_record.Visible = false;

            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;

            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Estabel. Solic.", this.ConfigController.getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente - Nome", this.ConfigController.getConfigurationBool(LocacoesConfig.UtilizaPaciente));

            // When pre-invoice generation is off, the four columns tied to it are hidden. When it
            // is on, they are left as the base layout set them.
            if (!this.ConfigController.getConfigurationBool(LocacoesConfig.UtilizaGeracaoPreFatura))
                new List<String> { "Tipo de Negócio", "Transporte", "Frete", "Viagem" }.ForEach(col => this.LayoutView.ControlWrapper.ChangeVisibilityColumn(col, false));

            // Both CTe columns follow the same GeraCte switch.
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Número CTe", this.ConfigController.getConfigurationBool(LocacoesConfig.GeraCte));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Situação CTe", this.ConfigController.getConfigurationBool(LocacoesConfig.GeraCte));


            this.LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE();
            this.LayoutView.sb_extra.Visible = true;
            this.LayoutView.sb_extra.ToolTip = "Impressão de etiqueta";
            this.LayoutView.sb_extra.Click += (Sender, e) =>
            {
                try
                {
                    // Prints for the currently selected row. Any exception from printing is shown
                    // as an alert instead of propagating.
                    new OrdemServicoController().ImprimirEtiqueta(this.DataControl.GetCurrent().ordemservico);
                }
                catch (Exception ex)
                {
                    Dalnovio.Common.Utils.GUI.AlertMessage(ex.Message);
                }
            };

            this.LayoutView.sb_desprocessa.Image = SimpleSingleton<ResourceImage>.GetInstance().GetViewBrowser().Desfazer();
            this.LayoutView.sb_desprocessa.Visible = true;
            this.LayoutView.sb_desprocessa.ToolTip = "Desfazer baixa";
            this.LayoutView.sb_desprocessa.Click += (Sender, e) =>
            {
                // The order is reloaded by its key through RetriveByID, so DesfazerBaixa receives
                // what that lookup returns rather than the grid row.
                OrdemServicoEntity item = new OrdemServicoEntity();
                item.ordemservico = this.DataControl.GetCurrent().ordemservico;

                item = new OrdemServicoController().RetriveByID(item);

                // AcessoController is set by GerenciaPermissoes during RegisterRequestsActions, so
                // this handler depends on that having run before the button is clicked.
                List<AcessoPerfilUsuarioEntity> Permissoes = AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.OrdemServico);

                // The undo is permitted by the DesfazerEncerramento operation of the
                // OrdemServico module.
                if (AcessoController.TemPermissao(Permissoes, OperacaoAcessoPerfilUsuario.DesfazerEncerramento, true))
                {
                    APIResultSet resultSet = new OrdemServicoController().DesfazerBaixa(item);

                    // On error the message is shown and the handler returns before Refresh.
                    // Without permission nothing is undone and no message appears, but the grid is
                    // still refreshed.
                    if (resultSet.HasError())
                    {
                        GUI.ErrorMessage(resultSet.Mensagem);
                        return;
                    }
                    else
                    {
                        GUI.InfoMessage("Baixa retornada com sucesso!");
                    }
                }
                

                this.Refresh();
            };
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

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

        public override void RegisterConditions(OrdemServicoEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            // Added after the base conditions, it restricts the list by estabelecimento_id using
            // an expression built by the authentication controller.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<OrdemServicoEntity>("estabelecimento_id", false));
        }
    }
}
