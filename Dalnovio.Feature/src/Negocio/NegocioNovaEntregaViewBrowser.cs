/*
 * Lists orders flagged aditivo true for the new-delivery screen and reuses NegocioViewEdit for
 * editing. RegisterConstraints pins tiponegocio to 0 and chains conditions on date, aditivo and
 * historico, while RegisterConditions adds the establishment filter. Prepare sizes the window
 * large, hides the new-record button, and shows or hides three grid columns from configuration
 * flags. RegisterRequestsActions wires deletes to NegocioController and then applies
 * Pedidos-module permissions, keeping the controller in AcessoController.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class NegocioNovaEntregaViewBrowser : YodaViewBrowserEdit<NegocioEntity>
    {
        /// <summary>
        /// This is assigned only in GerenciaPermissoes, so it stays null until
        /// RegisterRequestsActions has run.
        /// </summary>
        public AcessoPerfilUsuarioController AcessoController { get; private set; }
        public override string GetCaption()
        {
            return "Pedido - Nova Entrega";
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
            base.Prepare();
            // Creating records is hidden here, unlike NegocioViewBrowser, which shows all three
            // buttons.
            this.LayoutView.sb_new_record.Visible = false; 
            this.LayoutView.sb_alter_record.Visible = true; 
            this.LayoutView.sb_remove_record.Visible = true;


            var expconfig = new Dalnovio.Feature.Configuracoes.ConfiguracoesController();
            // Column visibility follows the Locacoes configuration flags, which are read again
            // each time Prepare runs; a false flag hides the column.
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Estabel. Solic.", expconfig.getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaEstabelecimentoSolicitante));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Pessoa Física", expconfig.getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaPaciente));
            this.LayoutView.ControlWrapper.ChangeVisibilityColumn("Vendedor", expconfig.getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaVendedor));

        }

        public override void RegisterConstraints(NegocioEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

		    // Only the aditivo condition differs from NegocioViewBrowser (true here, false there).
		    // The date condition passes '1999-01-01' with its quotes as the value string.
		    this.PushConstraint(
				"tiponegocio",
				new YodaViewGetCurrentValue(
					() => 0
				)
			)
            .PushCondition(new YodaExpConditionBiggerThan<NegocioEntity>("datadonegocio", "'1999-01-01'"))
            .PushCondition(new YodaExpConditionEquals<NegocioEntity>("aditivo", "true"))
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
    }
}
