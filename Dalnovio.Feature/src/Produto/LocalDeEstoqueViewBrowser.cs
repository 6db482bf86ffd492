/*
 * Editable list of LocalDeEstoqueEntity stock locations that opens LocalDeEstoqueViewEdit for
 * edits. It applies the Produtos module permissions after the base actions.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	public class LocalDeEstoqueViewBrowser : YodaViewBrowserEdit<LocalDeEstoqueEntity>
	{
		public override string GetCaption()
		{
			return "Local de Estoque";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new LocalDeEstoqueViewEdit();
		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			GerenciaPermissoes();
		}

		public override void RegisterConditions(LocalDeEstoqueEntity a_entity)
		{
			base.RegisterConditions(a_entity);

			// Filters through ExpressionForEstabelecimento on the estabelecimento column, where
			// the asset lists filter by grupo empresarial instead.
			this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<LocalDeEstoqueEntity>("estabelecimento", false));
		}

		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}
	}
}
