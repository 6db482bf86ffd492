/*
 * Editable list of CategoriaProdutoEntity records, shown as a hideable tree with infinite
 * scrolling. It opens CategoriaProdutoViewEdit for editing and applies the Produtos module
 * permissions once the base request actions are registered.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Produto
{
	public class CategoriaProdutoViewBrowser : YodaViewBrowserEdit<CategoriaProdutoEntity>
	{
		public override string GetCaption()
		{
			return "Categoria";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new CategoriaProdutoViewEdit();
		}

		public override YodaPagingMode GetPagingMode()
		{
			return Framework.Yoda.YodaPagingMode.InfiniteScroll;
		}

		public override YodaViewGridMode GetViewGridMode()
		{
			return Framework.Yoda.YodaViewGridMode.TreeHide;
		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			GerenciaPermissoes();
		}

		public override void RegisterConstraints(CategoriaProdutoEntity a_entity)
		{
			base.RegisterConstraints(a_entity);
			// Limits the list to categories whose locacao flag is true.
			this.PushConstraint("locacao", () =>
			{
				return true;
			}, true);
		}

		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}
	}
}
