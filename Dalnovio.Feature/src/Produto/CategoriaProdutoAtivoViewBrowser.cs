/*
 * Read-only product search grid over CategoriaProdutoAtivoEntity with infinite scrolling. While
 * registering constraints it colors each quantidade cell green when positive and red otherwise. If
 * a caller has set a price-table filter message beforehand, it also docks that message in a strip
 * above the grid body. Produtos permissions are applied after the base actions.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;
using System.Drawing;

namespace Dalnovio.Feature.Produto
{
	public class CategoriaProdutoAtivoViewBrowser : YodaViewBrowserReadOnly<CategoriaProdutoAtivoEntity>
	{
		/// <summary>
		/// Stays null unless SetMensagemFiltroTabelaDePreco is called, and it must be set before
		/// RegisterConstraints runs for the strip to appear.
		/// </summary>
		private string mensagemFiltroTabelaDePreco;

		public override string GetCaption()
		{
			return "Busca de produtos";
		}

		public void SetMensagemFiltroTabelaDePreco(string a_mensagem)
		{
			this.mensagemFiltroTabelaDePreco = a_mensagem;
		}

		public override YodaPagingMode GetPagingMode()
		{
			return Framework.Yoda.YodaPagingMode.InfiniteScroll;
		}

		public override YodaViewGridMode GetViewGridMode()
		{
			return Framework.Yoda.YodaViewGridMode.Grid;
		}

		public override void RegisterConstraints(CategoriaProdutoAtivoEntity a_entity)
		{
			base.RegisterConstraints(a_entity);

			this.GridControl.GetLayout().ControlWrapper.SetNodeCellStyleEventHandler((sender, e) =>
			{
				DevExpress.XtraTreeList.TreeList t = sender as DevExpress.XtraTreeList.TreeList;
				if (e.Column.FieldName == "quantidade")
				{
					// The value is read from node column index 3, not by field name, and cast to
					// int. A value of 4 gives light green 0xCCFFCC, while 0 or -2 give light red
					// 0xFFCCCC.
					if ((int)(e.Node[3]) > 0)
					{
						e.Appearance.BackColor = System.Drawing.Color.FromArgb(0xCC, 0xFF, 0xCC);
					}
					else
					{
						e.Appearance.BackColor = System.Drawing.Color.FromArgb(0xFF, 0xCC, 0xCC);
					}
				}
			});

			this.ExibeMensagemFiltroTabelaDePreco();
		}

		private void ExibeMensagemFiltroTabelaDePreco()
		{
			// A null or empty message adds no strip at all.
			if(string.IsNullOrEmpty(mensagemFiltroTabelaDePreco))
			{
				return;
			}

			var containerMensagem = LayoutControlComponentDesigner.GroupControl().Create(24);

			var labelMensagem = LayoutControlComponentDesigner.LabelControl().Create_v2();
			labelMensagem.Text = this.mensagemFiltroTabelaDePreco;
			labelMensagem.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;

			LayoutControlComponentDesigner.GroupControl().AddControl(containerMensagem, labelMensagem, DockStyle.Fill);
			// The label fills its container, and the container is then docked to the top of the
			// body container, above the grid.
			LayoutControlComponentDesigner.GroupControl().AddControl(this.LayoutView.gc_body_container, containerMensagem, DockStyle.Top);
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
