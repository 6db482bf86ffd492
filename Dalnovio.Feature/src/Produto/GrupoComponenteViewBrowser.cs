/*
 * Editable list of GrupoComponenteEntity records tied to the session's grupo empresarial. Records
 * are constrained to the current database session's group id on id_grupoempresarial, and the list
 * is filtered on that same column. Edits open GrupoComponenteViewEdit, and the Produtos
 * permissions are applied after the base actions.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
	public class GrupoComponenteViewBrowser : YodaViewBrowserEdit<GrupoComponenteEntity>
	{
		public override void RegisterConstraints(GrupoComponenteEntity a_entity)
		{
			base.RegisterConstraints(a_entity);
			this.PushConstraint("id_grupoempresarial", () =>
			{
				// The id is read when the constraint lambda is evaluated, not when it is pushed,
				// so it reflects the session current at that moment.
				return SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id;
			}, true);
		}

		public override void RegisterConditions(GrupoComponenteEntity a_entity)
		{
			base.RegisterConditions(a_entity);

			this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<GrupoComponenteEntity>("id_grupoempresarial"));
		}

		public override string GetCaption()
		{
			return "Grupo de Componente";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new GrupoComponenteViewEdit();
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
