/*
 * Browse screen for NegocioEntity records with tiponegocio fixed to 1, where the order screens in
 * this document fix it to 0. The caption can be replaced by a configured label, records are
 * filtered by establishment, and deletes go through NegocioController. NeedViewEdit returns false,
 * while Prepare switches to the desktop layout and shows the new, alter and remove buttons. After
 * the delete action is registered, the user's profile permissions for the Pedidos module are
 * applied to the same LayoutView.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class EncerramentoViewBrowser: YodaViewBrowserEdit<NegocioEntity>
    {        
        public override string GetCaption()
        {
            ConfigLabelController controller = new ConfigLabelController();
            string val = "Encerramento";
            // Only a label that differs from the empty string replaces the default, so an empty
            // result from the retorno_encerramento key keeps "Encerramento".
            string label = controller.RetornaValorLabel("retorno_encerramento");
            if (label != "")
                val = label;
            return val;
        }


        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new EncerramentoViewEdit();
        }

        public override void RegisterConstraints(NegocioEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

		    this.PushConstraint(
				"tiponegocio",
				new YodaViewGetCurrentValue(
					() => 1
				)
			);
        }

        public override bool NeedViewEdit()
        {
            return false;

        }

        public override void Prepare()
        {
            // The layout mode is set before base.Prepare, and the button visibility is changed
            // only after base.Prepare has run.
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;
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

            // This runs after the delete rule is registered, and it reads this.LayoutView, so
            // LayoutView must already exist when RegisterRequestsActions is called.
            GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            var acesso = new AcessoPerfilUsuarioController();
            acesso.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, this.LayoutView);
        }


        public override void RegisterConditions(NegocioEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<NegocioEntity>("id_estabelecimento", false));
        }
    }
}
