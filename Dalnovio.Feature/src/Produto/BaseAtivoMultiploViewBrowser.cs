/*
 * Editable desktop list of BaseAtivoMultiploEntity records, limited to rows with processado false
 * and filtered by the authentication controller's grupo empresarial expression. Prepare adds a
 * Processar item to the extra-actions menu. Processar hands the current row to
 * BaseAtivoMultiploController and refreshes the list when that succeeds. Deletes go through the
 * same controller. After the base actions and the delete handler are registered, the Produtos
 * module permissions are applied to the layout.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using System.Linq;

namespace Dalnovio.Feature.Produto
{
	public class BaseAtivoMultiploViewBrowser : YodaViewBrowserEdit<BaseAtivoMultiploEntity>
	{
		public override string GetCaption()
		{
			return "Lançamento Múltiplo de Equipamento";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new BaseAtivoMultiploViewEdit();
		}

		public override void RegisterConstraints(BaseAtivoMultiploEntity a_entity)
		{
			base.RegisterConstraints(a_entity);
			this.PushConstraint("processado", () =>
			{
				return false;
			}, true);
		}

		public override bool NeedViewEdit()
		{
			return false;
		}


		public override void RegisterConditions(BaseAtivoMultiploEntity a_entity)
		{
			base.RegisterConditions(a_entity);

			this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<BaseAtivoMultiploEntity>("grupoempresarial_id"));
		}

		public override void Prepare()
		{
			base.SetLayoutMode(YodaViewLayoutMode.Desktop);

			// Define os botões de ação.
			base.Prepare();
			base.LayoutView.sb_new_record.Visible = true;
			base.LayoutView.sb_alter_record.Visible = true;
			base.LayoutView.sb_remove_record.Visible = true;

			base.LayoutView.sb_extra.Visible = true;
			base.LayoutView.sb_extra.Image = SimpleSingleton<Common.Resource.ResourceImage>.GetInstance().ViewForm().Select();
			base.LayoutView.sb_extra.Visible = true;
			// The menu item ignores both handler arguments and just runs Processar on the row
			// current at click time.
			base.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("btn_processar", "Processar", null, (a, b) =>
			{
				this.Processar();
			}, null));

		}

		public void Processar()
		{
			// The as cast yields null when the current item is not a BaseAtivoMultiploEntity, and
			// the controller receives that value as is.
			BaseAtivoMultiploEntity baseativomultiplo = this.DataControl.DataSource.GetCurrent() as BaseAtivoMultiploEntity;

			BaseAtivoMultiploController actionController = new BaseAtivoMultiploController();
			var result = actionController.Processar(baseativomultiplo);

			// On error only the message is shown and the list is left untouched. Refresh runs only
			// after success and re-runs the query under the processado false constraint.
			if (result.HasError())
			{
				GUI.ErrorMessage(result.Mensagem);
			}
			else
			{
				GUI.InfoMessage("Processamento realizado com sucesso!");
				this.Refresh();
			}

		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			// The sender is cast to the entity, and the controller's Delete result is returned to
			// the framework as the outcome of the delete request.
			base.RegisterRequestEvent(a_sender =>
			{
				var actionController = new BaseAtivoMultiploController();
				return actionController.Delete(a_sender as BaseAtivoMultiploEntity);
			}, Framework.Yoda.YodaViewAutoSaveRule.Delete);
			GerenciaPermissoes();
		}

		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}
	}
}
