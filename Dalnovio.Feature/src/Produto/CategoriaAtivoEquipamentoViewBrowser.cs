/*
 * Editable list of CategoriaAtivoEntity records, shown as a hideable tree with infinite scrolling
 * and limited to tipo 0, which its comment marks as Equipamento. The Produtos permissions are
 * applied after the base actions are registered.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
	public class CategoriaAtivoEquipamentoViewBrowser : YodaViewBrowserEdit<CategoriaAtivoEntity>
	{
		public CategoriaAtivoEquipamentoViewBrowser() : base()
		{
			CategoriaAtivoEntity ativo = new CategoriaAtivoEntity();
			
			// The tipo constraint is pushed in the constructor, so it is in place from the moment
			// the object exists, before any later registration call.
			this.PushConstraint("tipo", () => {
				return 0;// Equipamento
			}, true);
		}

		public override string GetCaption()
		{
			return "Categoria de Equipamento";
		}

		public override Framework.Yoda.IYodaViewEdit GetViewEdit(Framework.Yoda.YodaEntity a_entity)
		{
			return new CategoriaAtivoEquipamentoViewEdit();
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


		private void GerenciaPermissoes()
		{
			var ctrl = new AcessoPerfilUsuarioController();
			ctrl.ReturnPermissoes(ModuloAcessoPerfilUsuario.Produtos, this.LayoutView);
		}
	}
}
