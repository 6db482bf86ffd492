/*
 * Editable detail list of ComponenteEntity rows. It opens ComponenteViewEdit to edit a row and
 * applies the Produtos module permissions to its layout after the base request actions are
 * registered.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	public class ComponenteViewBrowserEditDetail : YodaViewBrowserEditDetail<ComponenteEntity>
	{
		public override string GetCaption()
		{
			return "Componentes";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new ComponenteViewEdit();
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
