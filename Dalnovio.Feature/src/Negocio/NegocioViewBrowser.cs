/*
 * Main order list for NegocioEntity records with tiponegocio 0 that are non-additive,
 * non-historical and belong to the current establishment. Besides the new, alter and remove
 * buttons, Prepare adds a copy button and a print-contract popup item. Copying calls CopiarNegocio
 * on the selected row and opens the copy modally in web layout, reopening it after each close
 * while the reloaded record is still a draft. Printing takes the selected order's Proposta and
 * passes its propostaopcao to AreaNegocioController for the contract module.
 */
using DevExpress.XtraBars;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Negocio
{
    public class NegocioViewBrowser : YodaViewBrowserEdit<NegocioEntity>
    {
        /// <summary>
        /// This is assigned only in GerenciaPermissoes, so it is null until RegisterRequestsActions
        /// has run.
        /// </summary>
        public AcessoPerfilUsuarioController AcessoController { get; private set; }

        public override string GetCaption()
        {
            return "Pedido";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new Negocio.NegocioViewEdit();
        }

        public override bool NeedViewEdit()
        {
            return false;
        }
        public override void Prepare()
        {
            this.PrefWidth = Dalnovio.Common.Utils.MiscelaniaExtensionForm.Width_Large;
            this.PrefHeight = Dalnovio.Common.Utils.MiscelaniaExtensionForm.Height_Large;
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            // Size and desktop layout are assigned before base.Prepare, and the button, column and
            // menu changes that follow act on LayoutView.
            base.Prepare();
            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;
            this.CriarBotaoCopiarPedido();

            var expconfig = new Dalnovio.Feature.Configuracoes.ConfiguracoesController();
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Estabel. Solic.", expconfig.getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaEstabelecimentoSolicitante));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Pessoa Física", expconfig.getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaPaciente));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Vendedor", expconfig.getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaVendedor));
            // Nome da Obra is toggled only on this screen, not on the new-delivery or montagem
            // lists.
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Nome da Obra", expconfig.getConfigurationBool(LocacoesConfig.UtilizaNomeObra));
            
            // Adds a popup entry with no image; each click runs EventImprimirContrato against
            // whatever row is current at that moment.
            this.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem(
             "btn_imprimir"
            , "Imprimir Contrato"
            , (System.Drawing.Image)null
            , new ItemClickEventHandler((sender, e) => EventImprimirContrato())
            , (object)null
            ));
        }


        public override void RegisterConstraints(NegocioEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

		    // aditivo false separates these orders from those listed by
		    // NegocioNovaEntregaViewBrowser, which requires true. Both screens fix tiponegocio to
		    // 0 and exclude historico records.
		    this.PushConstraint(
				"tiponegocio",
				new YodaViewGetCurrentValue(
					() => 0
				)
			)
            .PushCondition(new YodaExpConditionBiggerThan<NegocioEntity>("datadonegocio", "'1999-01-01'"))
            .PushCondition(new YodaExpConditionEquals<NegocioEntity>("aditivo", "false"))
            .PushCondition(new YodaExpConditionEquals<NegocioEntity>("historico", "false"));
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

	        this.RegisterRequestEvent(
				new YodaViewAutoSaveAction(
					a_sender =>
					{
						return new NegocioController().Delete(a_sender as NegocioEntity);
					}
				), 
				YodaViewAutoSaveRule.Delete
			);

            GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            AcessoController = new AcessoPerfilUsuarioController();
            AcessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, this.LayoutView);


        }

        public override void RegisterConditions(NegocioEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<NegocioEntity>("id_estabelecimento", false));
        }

        /// <summary>
        /// Cria o SimpleButton personalizado para copiar o pedido
        /// </summary>
        private void CriarBotaoCopiarPedido()
        {

            this.LayoutView.sb_extra.Visible = true;
            // The icon is the Copy image from the view-browser set of the shared ResourceImage
            // singleton.
            this.LayoutView.sb_extra.Image = Dalnovio.Common.Utils.SimpleSingleton<Common.Resource.ResourceImage>.GetInstance().GetViewBrowser().Copy();
            this.LayoutView.sb_extra.ToolTip = "Copiar pedido";
            // Each call of this method attaches CopiarPedidoOnClick to Click once more.
            this.LayoutView.sb_extra.Click += CopiarPedidoOnClick;
        }

        /// <summary>
        /// Ação de copiar o pedido
        /// </summary>
        private void CopiarPedidoOnClick(object Sender, EventArgs e)
        {
            // The current row and true are passed straight to CopiarNegocio, and a null result is
            // treated as a failed copy.
            var pedido = new Negocio.NegocioController().CopiarNegocio(this.DataControl.GetCurrent(),true);
            // Refresh runs both before the modal and after it, including when the copy returned
            // null.
            this.Refresh();
            if(pedido != null)
                this.AbrirTelaPedido(pedido);
            else
                Common.Utils.GUI.ErrorMessage("Erro ao copiar o pedido");
            this.Refresh();
        }

        private void AbrirTelaPedido(NegocioEntity pedido)
        {
            // The edit screen uses web layout at this browser's PrefWidth and PrefHeight; the
            // draft check runs once ShowModal returns.
            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(this.GetViewEdit(pedido), YodaViewLayoutMode.Web, pedido).ShowModal(false,PrefWidth,PrefHeight);
            ReabrirTelaPedidoSeAindaForRascunho(pedido);
        }
        
        /// <summary>
        /// Logica para handle para resultado da tela de pedido.
        /// Se o pedido que acabou de ser aberto for rascunho e o usuario sair do mesmo sem cancelar, a tela abre novamente.
        /// Fica em loop até o usuario finalizar/cantelar o pedido.
        /// </summary>
        private void ReabrirTelaPedidoSeAindaForRascunho(NegocioEntity pedido)
        {
            // The order is reloaded by ID so the draft flag reflects what was saved, not the
            // in-memory copy.
            var pedidoRecarregadoPosCopia = new Negocio.NegocioController().RetriveByID(pedido);
            // The repetition is recursion: each reopen nests another AbrirTelaPedido call until
            // the reload returns null or rascunho is false.
            if (pedidoRecarregadoPosCopia != null && pedidoRecarregadoPosCopia.rascunho)
                AbrirTelaPedido(pedidoRecarregadoPosCopia);
        }

        private void EventImprimirContrato()
        {
            // Reads the current row from the data source; with no selection the user gets an alert
            // and nothing is printed.
            NegocioEntity nf = this.DataControl.DataSource.GetCurrent();
            if (nf == null)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Selecione um registro para alteração.");
                return;
            }

            PropostaEntity proposta = nf.Proposta;
            // Without a Proposta there is no propostaopcao to pass, so an alert is shown instead
            // of the preview.
            if (proposta != null)
            {
                // The controller is disposed by the using block once VisualizarPropostaCRM
                // returns.
                using (var model = new AreaNegocioController())
                {
                    model.VisualizarPropostaCRM(Common.Utils.ModulosIntegracao.Contrato, proposta.propostaopcao);
                }
            }
            else
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Não foi possível identificar o layout");
            }
        }
    }
}
