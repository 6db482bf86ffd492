/*
 * Editable desktop list of GrupoAtivoEstabelecimentoEntity records that shows the new, alter and
 * remove buttons and sends deletes to GrupoAtivoEstabelecimentoController. It registers no
 * permission check and no data condition of its own.
 */
namespace Dalnovio.Feature.Produto
{
	public class GrupoAtivoEstabelecimentoViewBrowser: Dalnovio.Framework.Yoda.YodaViewBrowserEdit<GrupoAtivoEstabelecimentoEntity>
	{
		public override string GetCaption()
		{
			return "Grupo de Ativo por Estabelecimento";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new GrupoAtivoEstabelecimentoViewEdit();
		}

		public override bool NeedViewEdit()
		{
			return false;
		}

		public override void Prepare()
		{
			// The layout mode is set before base.Prepare, and the buttons are made visible after
			// it.
			this.SetLayoutMode(Framework.Yoda.YodaViewLayoutMode.Desktop);

			// Define os botões de ação.
			base.Prepare();
			base.LayoutView.sb_new_record.Visible = true;
			base.LayoutView.sb_alter_record.Visible = true;
			base.LayoutView.sb_remove_record.Visible = true;
		}

		public override void RegisterRequestsActions()
		{
			base.RegisterRequestsActions();
			base.RegisterRequestEvent(a_sender =>
			{
				var actionController = new GrupoAtivoEstabelecimentoController();
				return actionController.Delete(a_sender as GrupoAtivoEstabelecimentoEntity);
			}, Framework.Yoda.YodaViewAutoSaveRule.Delete);
		}
	}
}
