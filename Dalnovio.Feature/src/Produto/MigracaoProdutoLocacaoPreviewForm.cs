/*
 * Takes a set of category identifiers, asks MigracaoProdutoLocacaoController for a preview of the
 * products involved and shows them in a read-only grid with totals. CarregarPrevia runs at the end
 * of the constructor and stores the payload in previa. The "Iniciar Migração" handler then reads
 * previa's total, asks for confirmation and runs the migration through the same controller. Both
 * controller calls report success when their result code equals "OK", compared case-insensitively.
 * The form closes only on a successful migration, or at once when no categories were given.
 */
namespace Dalnovio.Feature.Produto
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.Utils;
    using Dalnovio.API;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.TableLayoutControl;

    public class MigracaoProdutoLocacaoPreviewForm : Form
    {
        /// <summary>
        /// Cleaned in the constructor: Guid.Empty entries and duplicates are removed, so {A, Empty,
        /// A} becomes {A}.
        /// </summary>
        private readonly List<Guid> categoriasSelecionadas;
        private readonly MigracaoProdutoLocacaoController controller;
        /// <summary>
        /// Replaced through the out argument of CarregarPrevia. The click handler reads
        /// total_produtos from it.
        /// </summary>
        private MigracaoProdutoLocacaoController.PreviaMigracaoPayload previa;

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private LabelControl lb_totais { get; set; }
        private GridControl grid_produtos { get; set; }
        private GridView view_produtos { get; set; }
        private SimpleButton btn_iniciar_migracao { get; set; }

        public MigracaoProdutoLocacaoPreviewForm(IList<Guid> categoriasSelecionadas)
        {
            this.categoriasSelecionadas = (categoriasSelecionadas ?? new List<Guid>())
                .Where(x => x != Guid.Empty)
                .Distinct()
                .ToList();
            this.controller = new MigracaoProdutoLocacaoController();
            this.previa = new MigracaoProdutoLocacaoController.PreviaMigracaoPayload();

            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Assistente de Migração - Prévia";
            this.Width = Math.Min(960, MiscelaniaExtensionForm.Width_Large);
            this.Height = Math.Max(460, MiscelaniaExtensionForm.Height_Large - 200);

            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            // The components must exist before GetLayout places them. CarregarPrevia comes last so
            // the grid and label it fills are already on the form.
            this.CreateComponents();
            this.GetLayout();

            this.Controls.Add(this.LayoutViewEdit.Layout);
            this.CarregarPrevia();
        }

        private void CreateComponents()
        {
            this.lb_totais = LayoutControlComponentDesigner.LabelControl().Create(false);
            // Placeholder text shown until CarregarPrevia writes the real counts.
            this.lb_totais.Text = "Categorias selecionadas: 0 | Produtos encontrados: 0";

            this.grid_produtos = LayoutControlComponentDesigner.GridControl().Create("Produtos da migração", DockStyle.Fill);
            this.view_produtos = LayoutControlComponentDesigner.GridView().Create(this.grid_produtos, string.Empty);
            // The field names codigo, especificacao and categoria must match members of the items
            // in previa.produtos, which become the grid's data source.
            var colCodigo = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_produtos, "Código", "codigo");
            colCodigo.Visible = true;
            colCodigo.VisibleIndex = 0;

            var colProduto = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_produtos, "Produto", "especificacao");
            colProduto.Visible = true;
            colProduto.VisibleIndex = 1;

            var colCategoria = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_produtos, "Categoria", "categoria");
            colCategoria.Visible = true;
            colCategoria.VisibleIndex = 2;

            this.view_produtos.OptionsBehavior.Editable = false;
            this.view_produtos.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.view_produtos.OptionsView.ColumnAutoWidth = false;
            this.view_produtos.OptionsView.ShowGroupPanel = false;

            this.btn_iniciar_migracao = LayoutControlComponentDesigner.Button()
                .CreateSimpleButton("Iniciar Migração", OnIniciarMigracaoClick);
            // The bottom-right anchor and the larger top margin push the button down beside the
            // totals label.
            this.btn_iniciar_migracao.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_iniciar_migracao.Margin = new Padding(3, 18, 3, 3);
        }

        private void CarregarPrevia()
        {
            // With no valid identifiers, the form alerts the user and closes itself while still
            // being constructed.
            if (categoriasSelecionadas.Count == 0)
            {
                this.btn_iniciar_migracao.Enabled = false;
                GUI.AlertMessage("Nenhuma categoria foi selecionada para a migração.");
                this.Close();
                return;
            }

            // The out argument overwrites previa before the result code is checked.
            var resultado = this.controller.CarregarPrevia(categoriasSelecionadas, out this.previa);
            if (!String.Equals(resultado.Codigo, "OK", StringComparison.OrdinalIgnoreCase))
            {
                // On failure the form stays open with the migration button disabled and an empty
                // grid.
                this.btn_iniciar_migracao.Enabled = false;
                GUI.ErrorMessage(resultado.Mensagem);
                return;
            }

            this.grid_produtos.DataSource = this.previa.produtos;
            this.view_produtos.BestFitColumns();

            // BestFitColumns runs first, and then the category column is widened to 390. The null
            // check covers a grid that lacks that column.
            var colCategoria = this.view_produtos.Columns["categoria"];
            if (colCategoria != null)
                colCategoria.Width = 390;

            this.lb_totais.Text = String.Format("Categorias selecionadas: {0} | Produtos encontrados: {1}",
                categoriasSelecionadas.Count, this.previa.total_produtos);
            // A preview with zero products leaves the button disabled.
            this.btn_iniciar_migracao.Enabled = this.previa.total_produtos > 0;
        }

        private void OnIniciarMigracaoClick(object sender, EventArgs e)
        {
            var totalCategorias = categoriasSelecionadas.Count;
            var totalProdutos = this.previa.total_produtos;
            // Checked again here, so the controller is never called when there are no products.
            if (totalProdutos == 0)
            {
                GUI.AlertMessage("Não existem produtos para migrar nas categorias selecionadas.");
                return;
            }


            // For example, 120 products in 3 categories produces "Serão migrados 120 produtos de 3
            // categorias…".
            var mensagem = string.Format("Serão migrados {0} produtos de {1} categorias. Esta operação altera dados de integração de produtos com locações. Deseja continuar?",
                totalProdutos, totalCategorias);
            if (!GUI.QuestionMessage(mensagem))
                return;

            // The finally block restores the cursor even if ExecutarMigracao throws. The exception
            // still propagates past this method.
            GUI.InitWaitCursor();
            APIResultSet resultado;
            try
            {
                resultado = this.controller.ExecutarMigracao(categoriasSelecionadas);
            }
            finally
            {
                GUI.EndWaitCursor();
            }

            // On failure the form stays open, so the user can try again.
            if (!String.Equals(resultado.Codigo, "OK", StringComparison.OrdinalIgnoreCase))
            {
                GUI.ErrorMessage(resultado.Mensagem);
                return;
            }

            GUI.InfoMessage("Migração concluída com sucesso.");
            this.Close();
        }

        private TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(2);
            // The top row holds the totals label, captioned "Totais", and the button. The grid
            // fills the second row.
            this.LayoutViewEdit.GetRow()
                .NewItem(this.lb_totais, 1, 9, 1, true).SetItemText("Totais", true, false)
                .BackToRow()
                .NewItem(this.btn_iniciar_migracao, 10, 3, 1, true).SetItemText(string.Empty, false, false)
                .BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(this.grid_produtos, 1, true).SetItemText(string.Empty, false, false)
                .BackToRow().BackToLayoutControl()
                .Build();
            return this.LayoutViewEdit;
        }
    }
}
