/*
 * List browser for business-area categories, captioned "Categoria - Tipo de Negócio", which opens
 * records in CategoriaAreaNegocioViewEdit. After base registration it applies the same
 * Pedidos-module profile permissions as the business-area browser.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
namespace Dalnovio.Feature.AreaNegocio
{
    public class CategoriaAreaNegocioViewBrowser : YodaViewBrowserEdit<CategoriaAreaNegocioEntity>
    {
        public override string GetCaption()
        {
            return "Categoria - Tipo de Negócio";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new CategoriaAreaNegocioViewEdit();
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
    } 
}
