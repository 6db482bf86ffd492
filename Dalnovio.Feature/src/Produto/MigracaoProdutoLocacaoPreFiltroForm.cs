/*
 * Shows the category summaries it is given in a tree list, with every row checked at the start,
 * and hands back the identifiers of the checked categories when the user applies. The constructor
 * creates the apply button, builds the columns, fills the rows, sets the button state and lays out
 * the form, in that order. A handler on the check column keeps the button enabled only while some
 * row is checked. Callers read Aplicado and CategoriasSelecionadas after the form closes: if it is
 * closed any other way, Aplicado stays false and the list stays empty.
 */
namespace Dalnovio.Feature.Produto
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.TableLayoutControl;

    public class MigracaoProdutoLocacaoPreFiltroForm : Form
    {
        /// <summary>
        /// These field names are used both to create the columns and to read cell values back. The
        /// value array in FillTreeList must follow the same order as the columns created in
        /// CreateTreeList.
        /// </summary>
        private const string ColumnSelecionado = "selecionado";
        private const string ColumnCodigo = "codigo";
        private const string ColumnDescricao = "descricao";
        private const string ColumnQuantidade = "quantidade_produtos";

        /// <summary>
        /// A null argument becomes an empty list, so FillTreeList adds no rows and the apply button
        /// starts disabled.
        /// </summary>
        private readonly List<MigracaoProdutoLocacaoController.CategoriaMigracaoResumo> categorias;

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private TreeList tl_categorias { get; set; }
        private SimpleButton btn_aplicar { get; set; }

        /// <summary>
        /// Set to true only by a successful OnAplicarClick, right before the form closes.
        /// </summary>
        public bool Aplicado { get; private set; }
        /// <summary>
        /// Starts empty and is replaced only when at least one valid category was checked.
        /// </summary>
        public List<Guid> CategoriasSelecionadas { get; private set; }

        public MigracaoProdutoLocacaoPreFiltroForm(List<MigracaoProdutoLocacaoController.CategoriaMigracaoResumo> categorias)
        {
            this.categorias = categorias ?? new List<MigracaoProdutoLocacaoController.CategoriaMigracaoResumo>();
            this.CategoriasSelecionadas = new List<Guid>();

            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Assistente de Migração - Categorias";
            // Width is capped at 960 and height is at least 460, whatever the shared large sizes
            // are.
            this.Width = Math.Min(960, MiscelaniaExtensionForm.Width_Large);
            this.Height = Math.Max(460, MiscelaniaExtensionForm.Height_Large - 200);

            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.Aplicado = false;

            // The button must exist before CreateTreeList, because the check-column handler and
            // AtualizarEstadoBotaoAplicar both set its Enabled state.
            this.btn_aplicar = LayoutControlComponentDesigner.Button()
                .CreateSimpleButton("Aplicar", OnAplicarClick);

            // The tree must be created and filled before the button state is computed, or the
            // state would be read from an empty node list.
            this.CreateTreeList();
            this.FillTreeList();
            this.AtualizarEstadoBotaoAplicar();
            this.GetLayout();

            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void CreateTreeList()
        {
            this.tl_categorias = LayoutControlComponentDesigner.TreeList().Create();

            // Columns are created in this order: check, code, description and product count.
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_categorias, "Selecionar?", ColumnSelecionado, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_categorias, "Código", ColumnCodigo, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_categorias, "Descrição", ColumnDescricao, true);
            LayoutControlComponentDesigner.TreeList().CreateColumnTree(this.tl_categorias, "Qtd. Produtos", ColumnQuantidade, true);

            var colunaSelecionado = this.GetColumn(ColumnSelecionado);
            // The check column is the only editable one. The other three columns are display-only.
            colunaSelecionado.ColumnEdit = LayoutControlComponentDesigner.Repository().NewCheckEdit_v2();
            colunaSelecionado.OptionsColumn.AllowEdit = true;
            colunaSelecionado.OptionsColumn.AllowFocus = true;
            colunaSelecionado.OptionsColumn.FixedWidth = true;
            colunaSelecionado.Width = 90;

            var colunaCodigo = this.GetColumn(ColumnCodigo);
            colunaCodigo.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit(string.Empty);
            colunaCodigo.OptionsColumn.AllowEdit = false;
            colunaCodigo.OptionsColumn.FixedWidth = true;
            colunaCodigo.Width = 140;

            var colunaDescricao = this.GetColumn(ColumnDescricao);
            colunaDescricao.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit(string.Empty);
            colunaDescricao.OptionsColumn.AllowEdit = false;
            colunaDescricao.Width = 470;

            var colunaQuantidade = this.GetColumn(ColumnQuantidade);
            colunaQuantidade.ColumnEdit = LayoutControlComponentDesigner.Repository().NewTextEdit(string.Empty);
            colunaQuantidade.OptionsColumn.AllowEdit = false;
            colunaQuantidade.OptionsColumn.FixedWidth = true;
            colunaQuantidade.Width = 120;

            this.tl_categorias.OptionsView.ShowIndicator = false;
            // Only changes to the check column re-evaluate the button. Edits elsewhere are not
            // possible anyway.
            this.tl_categorias.CellValueChanged += (s, e) =>
            {
                if (e.Column != null && e.Column.FieldName == ColumnSelecionado)
                    this.AtualizarEstadoBotaoAplicar();
            };
            new CheckUncheckAll(this.tl_categorias, ColumnSelecionado);
        }

        /// <summary>
        /// First throws InvalidOperationException if no column has the field name. It is only
        /// called for the four columns created just above.
        /// </summary>
        private TreeListColumn GetColumn(string fieldName) =>
            this.tl_categorias.Columns.Where(x => x.FieldName == fieldName).First();

        private void FillTreeList()
        {
            // Node additions are batched between BeginUnboundLoad and EndUnboundLoad. The finally
            // block closes the batch even if an addition throws.
            this.tl_categorias.BeginUnboundLoad();
            try
            {
                // Rows are sorted by codigo, and rows with equal codigo are sorted by descricao.
                foreach (var categoria in this.categorias.OrderBy(x => x.codigo).ThenBy(x => x.descricao))
                {
                    // The leading true pre-checks every category, so by default all of them are
                    // migrated.
                    var node = this.tl_categorias.Nodes.Add(new object[]
                    {
                        true,
                        categoria.codigo,
                        categoria.descricao,
                        categoria.quantidade_produtos
                    });
                    // The summary is kept in Tag so SelecionarCategorias can read its
                    // categoriadeproduto identifier back from the node.
                    node.Tag = categoria;
                }
            }
            finally
            {
                this.tl_categorias.EndUnboundLoad();
            }

            this.tl_categorias.BestFitColumns();
        }

        private void OnAplicarClick(object sender, EventArgs e)
        {
            // Commits a check box that is still being edited, so its latest state is counted.
            this.tl_categorias.PostEditor();

            var selecionadas = this.SelecionarCategorias();
            // Also reached when every checked row has an empty identifier, even though the button
            // was enabled.
            if (selecionadas.Count == 0)
            {
                GUI.AlertMessage("Selecione ao menos uma categoria para continuar.");
                this.AtualizarEstadoBotaoAplicar();
                return;
            }

            this.CategoriasSelecionadas = selecionadas;
            this.Aplicado = true;
            this.Close();
        }

        private List<Guid> SelecionarCategorias()
        {
            var selecionadas = new List<Guid>();
            // Only top-level nodes are visited. FillTreeList adds nothing deeper.
            foreach (TreeListNode node in this.tl_categorias.Nodes)
            {
                // Convert.ToBoolean turns a null cell into false, so an unset cell counts as
                // unchecked.
                var isSelected = Convert.ToBoolean(node.GetValue(ColumnSelecionado));
                if (!isSelected)
                    continue;

                var categoria = node.Tag as MigracaoProdutoLocacaoController.CategoriaMigracaoResumo;
                // Rows without a summary in Tag, or whose identifier is Guid.Empty, are skipped
                // even when they are checked.
                if (categoria == null || categoria.categoriadeproduto == Guid.Empty)
                    continue;

                selecionadas.Add(categoria.categoriadeproduto);
            }

            // Duplicates are removed. Two checked rows that share one Guid yield a single entry.
            return selecionadas.Distinct().ToList();
        }

        private void AtualizarEstadoBotaoAplicar()
        {
            // Enabled when any row is checked, whether or not its identifier is usable.
            // OnAplicarClick checks that separately.
            this.btn_aplicar.Enabled = this.tl_categorias.Nodes
                .Cast<TreeListNode>()
                .Any(node => Convert.ToBoolean(node.GetValue(ColumnSelecionado)));
        }

        private TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);
            // The button sits in the first row and the tree list fills the row below it.
            this.LayoutViewEdit.GetRow()
                .NewItem(this.btn_aplicar, 1, 3, 1, true).SetItemText(string.Empty, false, false)
                .BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(this.tl_categorias, 1, true).SetItemText(string.Empty, false, false)
                .BackToRow().BackToLayoutControl()
                .Build();
            return this.LayoutViewEdit;
        }
    }
}
