/*
 * Desktop list browser for business areas, captioned "Tipo de Negócio", which opens records in
 * AreaNegocioViewEdit. After the base actions are registered, it applies the user's profile
 * permissions for the Pedidos module to the layout. Prepare sizes the window large and shows the
 * new, alter and remove buttons.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.AreaNegocio
{
    public class AreaNegocioViewBrowser : YodaViewBrowserEdit<AreaNegocioEntity>
    {
        public override string GetCaption()
        {
            return "Tipo de Negócio";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AreaNegocioViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            this.GerenciaPermissoes();
        }

        private void GerenciaPermissoes()
        {
            AcessoPerfilUsuarioController control = new AcessoPerfilUsuarioController();
            control.ReturnPermissoes(ModuloAcessoPerfilUsuario.Pedidos, LayoutView);
        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        /// <summary>
        /// Dimensions and desktop mode are set before base.Prepare so they are in place when it
        /// runs; the three record buttons are switched on only after it returns.
        /// </summary>
        public override void Prepare()
        {
            this.PrefWidth = MiscelaniaExtensionForm.Width_Large;
            this.PrefHeight = MiscelaniaExtensionForm.Height_Large;
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);

            base.Prepare();

            this.LayoutView.sb_new_record.Visible = true;
            this.LayoutView.sb_alter_record.Visible = true;
            this.LayoutView.sb_remove_record.Visible = true;
        }
    }
}
