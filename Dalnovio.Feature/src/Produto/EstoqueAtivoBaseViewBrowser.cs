/*
 * Read-only grid of EstoqueAtivoBaseEntity stock rows with infinite scrolling. It switches to
 * desktop layout in its constructor and applies the Produtos module permissions after the base
 * request actions are registered.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	public class EstoqueAtivoBaseViewBrowser : YodaViewBrowserReadOnly<EstoqueAtivoBaseEntity>
	{
		public EstoqueAtivoBaseViewBrowser()
		{
			// Because this runs in the constructor, the layout mode is already chosen before any
			// instance method is called.
			this.SetLayoutMode(Framework.Yoda.YodaViewLayoutMode.Desktop);
		}

		public override string GetCaption()
		{
			return "Estoque de equipamentos";
		}

		public override YodaPagingMode GetPagingMode()
		{
			return Framework.Yoda.YodaPagingMode.InfiniteScroll;
		}

		public override YodaViewGridMode GetViewGridMode()
		{
			return Framework.Yoda.YodaViewGridMode.Grid;
		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			GerenciaPermissoes();
		}

		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}
	}
}
