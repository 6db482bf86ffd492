/*
 * Lists and edits components of the logged-in business group, opens ComponenteViewEdit for a
 * record, and applies the Produtos profile permissions to the layout once the base request actions
 * exist.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	/// <summary>
	/// Component editor limited to the current business group through the id_grupoempresarial
	/// column.
	/// </summary>
	public class ComponenteViewBrowser : YodaViewBrowserEdit<ComponenteEntity>
	{
		public override string GetCaption()
		{
			return "Componente";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new ComponenteViewEdit();
		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			// Runs after base registration, so the profile rules act on the actions the base has
			// already set up.
			GerenciaPermissoes();
		}

		public override void RegisterConditions(ComponenteEntity a_entity)
		{
			base.RegisterConditions(a_entity);

			// The column name must match this entity's field, which is id_grupoempresarial here
			// rather than grupoempresarial_id.
			this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<ComponenteEntity>("id_grupoempresarial"));

		}

		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}
	}
}
