/*
 * Desktop browser for operating-cost records that does not require an edit form before the list
 * opens. Prepare sets the layout mode before the base preparation, then shows the alter, remove
 * and export buttons. RegisterRequestsActions wires deletion to CustoOperacionalController and
 * then applies user-profile permissions to the layout.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class CustoOperacionalViewBrowser : YodaViewBrowserEdit<CustoOperacionalEntity>
    {
        public override string GetCaption()
        {
            return "Custo Operacional";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new CustoOperacionalViewEdit();
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();

            // These buttons are made visible after base.Prepare, so these assignments override
            // whatever the base preparation set.
            LayoutView.sb_alter_record.Visible = true;
            LayoutView.sb_remove_record.Visible = true;
            LayoutView.sb_export.Visible = true;


        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return new CustoOperacionalController().Delete(a_sender as CustoOperacionalEntity);
            }), YodaViewAutoSaveRule.Delete);

            GerenciaPermissoes();

        }

        private void GerenciaPermissoes()
        {
            AcessoPerfilUsuarioController acessoController = new AcessoPerfilUsuarioController();

            // The permissions are those of the Produtos module, and the controller applies them to
            // LayoutView. A new controller is created on every call.
            acessoController.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, LayoutView);
        }
    }
}
