/*
 * Builds the desktop browse screen for payment modalities, showing the new, alter and remove
 * buttons and wiring deletion to the controller. Records are constrained to the current session's
 * business group, and after the handlers are registered the button permissions are applied from
 * the user's access profile for the Pedidos module.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;
using DevExpress.XtraBars;

namespace Dalnovio.Feature.ModalidadeDePagamento
{
    public class ModalidadeDePagamentoViewBrowser : YodaViewBrowserEdit<ModalidadeDePagamentoEntity>
    {
        public override string GetCaption()
        {
            return "Modalidade De Pagamento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ModalidadeDePagamentoViewEdit();
        }

        public override void RegisterConstraints(ModalidadeDePagamentoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            
            // The value is a lambda, so the group id is read from the session each time the
            // constraint is evaluated, not once at registration.
            PushConstraint("grupoempresarial", () => { return SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id; }, true);
           
        }

        /// <summary>
        /// The browser reports that it needs no separate edit view.
        /// </summary>
        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            SetLayoutMode(YodaViewLayoutMode.Desktop);

            base.Prepare();

            LayoutView.sb_new_record.Visible = true;
            LayoutView.sb_alter_record.Visible = true;
            LayoutView.sb_remove_record.Visible = true;


        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();


            base.RegisterRequestEvent((a_sender) =>
            {
                return new ModalidadeDePagamentoController().Delete(a_sender as ModalidadeDePagamentoEntity);

            }, YodaViewAutoSaveRule.Delete);

            // Runs after the delete handler is registered and applies the Pedidos permissions to
            // LayoutView.
            GerenciaPermissoes();
            
        }

        private void GerenciaPermissoes()
        {
            var permissaoController = new AcessoPerfilUsuarioController();
            permissaoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, LayoutView);
        }

        public override void RegisterConditions(ModalidadeDePagamentoEntity a_entity)
        {
            base.RegisterConditions(a_entity);
        }
    }
}
