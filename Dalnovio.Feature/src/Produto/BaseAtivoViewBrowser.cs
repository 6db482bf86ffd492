/*
 * Editable desktop list of BaseAtivoEntity records, filtered by the grupo empresarial expression.
 * Prepare shows the new and alter buttons, adds an Assistente de Migração menu item and toggles
 * the Paciente column from the UtilizaPaciente setting. The assistant works in three steps: load
 * the categories that have products, let the user pick some in a prefilter form, then open a
 * preview form for those picks. Deletes go through BaseAtivoController, and the Produtos
 * permissions are applied last.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Produto
{
	public class BaseAtivoViewBrowser : Dalnovio.Framework.Yoda.YodaViewBrowserEdit<BaseAtivoEntity>
	{
		public override string GetCaption()
		{
			return "Equipamento";
		}

		public override Dalnovio.Framework.Yoda.IYodaViewEdit GetViewEdit(Dalnovio.Framework.Yoda.YodaEntity a_entity)
		{
			return new BaseAtivoViewEdit();
		}

		public override bool NeedViewEdit()
		{
			return false;
		}


		public override void Prepare()
		{
			this.SetLayoutMode(Framework.Yoda.YodaViewLayoutMode.Desktop);

			// Define os botões de ação.
			base.Prepare();
			base.LayoutView.sb_new_record.Visible = true;
			base.LayoutView.sb_alter_record.Visible = true;
			base.LayoutView.sb_extra.Visible = true;
			base.LayoutView.sb_extra.Image = SimpleSingleton<Common.Resource.ResourceImage>.GetInstance().ViewForm().Clear();
			base.LayoutView.pm_action_extra.ItemLinks.Add(YodaUtilPopupMenu.NewItem("btn_assistente_migracao", "Assistente de Migração", null, (a, b) =>
			{
				this.AbrirAssistenteMigracao();
			}, null));
			// This is the same setting read as in the Locado detail list. Boolean.Parse throws on
			// any text other than true or false.
			var utilizaPaciente = Boolean.Parse(new ConfiguracoesController().getConfiguration(Configuracoes.LocacoesConfig.UtilizaPaciente, "False", Configuracoes.Aplicacoes.dalvanixLocacoes));
			base.LayoutView.ControlWrapper.ChangeVisibilityColumn("Paciente", utilizaPaciente);
		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			base.RegisterRequestEvent(a_sender =>
			{
				var actionController = new BaseAtivoController();
				return actionController.Delete(a_sender as BaseAtivoEntity);
			}, Framework.Yoda.YodaViewAutoSaveRule.Delete);
			GerenciaPermissoes();
		}

		public override void RegisterConditions(BaseAtivoEntity a_entity)
		{
			base.RegisterConditions(a_entity);

			this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<BaseAtivoEntity>("grupoempresarial_id"));
		}

		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}

		/// <summary>
		/// Any exception from the controller or from either form is caught and shown as an error
		/// message, so the list stays usable.
		/// </summary>
		private void AbrirAssistenteMigracao()
		{
			try
			{
				var controller = new MigracaoProdutoLocacaoController();
				var categorias = controller.RetornarCategoriasComProdutos();

				// Stops early with an alert when nothing is found, so the prefilter form never
				// opens empty.
				if (categorias == null || categorias.Count == 0)
				{
					Common.Utils.GUI.AlertMessage("Não foram encontradas categorias com produtos para migração.");
					return;
				}

				var prefiltro = new MigracaoProdutoLocacaoPreFiltroForm(categorias);
				prefiltro.CallForm(false, false, true);

				// The preview opens only when the user applied the prefilter and kept at least one
				// category. Otherwise the assistant ends without a message.
				if (!prefiltro.Aplicado || prefiltro.CategoriasSelecionadas.Count == 0)
				{
					return;
				}

				var preview = new MigracaoProdutoLocacaoPreviewForm(prefiltro.CategoriasSelecionadas);
				preview.CallForm(false, false, true);
			}
			catch (Exception ex)
			{
				Common.Utils.GUI.ErrorMessage(ex.Message);
			}
		}
	}
}
