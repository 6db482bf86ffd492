using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;


namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe helper para criar componentes de tree list para as telas de cadastro
    /// </summary>
    public class LayoutControlUtilTreeList
    {
        #region Métodos Públicos

        /// <summary>
        /// Cria um componente que pode ser adicionado a um controle de tableLayoutControl para exibir uma listagem
        /// </summary>
        /// <returns>Retorna o componente</returns>
        public TreeList Create()
        {
            //Style list
            TreeList TreeListView = new TreeList();
            // The list fills its parent, and rows and the header share a height of 30.
            TreeListView.Dock = System.Windows.Forms.DockStyle.Fill;
            TreeListView.ActiveFilterEnabled = false;
            TreeListView.BorderStyle = BorderStyles.NoBorder;
            TreeListView.ColumnPanelRowHeight = 30;
            TreeListView.RowHeight = 30;


            //Stop popup
            TreeListView.PopupMenuShowing += new PopupMenuShowingEventHandler(delegate (object sender, PopupMenuShowingEventArgs e) {

                // If you wish to completely disable the popup, set Allow to false here. 
                // Otherwise remove following statement to allow the default popup
                // to show.
                e.Allow = false;

            });

            #region OTIMIZAÇÕES APARENCIA DO GRID

            // Each style call returns a new Font instance, so each appearance gets its own object.
            TreeListView.Appearance.HeaderPanel.Font = TableLayoutControlStyle.ColumnHeader();

            //Set a font that all rows will use. 
            TreeListView.Appearance.Row.Font            = TableLayoutControlStyle.ColumnCell();
            TreeListView.Appearance.EvenRow.Font        = TableLayoutControlStyle.ColumnCell();
            TreeListView.Appearance.OddRow.Font         = TableLayoutControlStyle.ColumnCell();

            // With the Options.UseFont property set to true, the row appearance 
            // does not ignore the font settings of its ancestor levels.  If this 
            // property is set to false, then only the font settings of the root 
            // appearance level will be observed. 
            TreeListView.Appearance.Row.Options.UseFont         = true;
            TreeListView.Appearance.EvenRow.Options.UseFont     = true;
            // Even rows are white and odd rows light grey. Only the odd-row appearance is enabled
            // further down, so even rows actually draw with the Row appearance.
            TreeListView.Appearance.EvenRow.BackColor           = System.Drawing.Color.White;
            TreeListView.Appearance.EvenRow.Options.UseBackColor = true;
            TreeListView.Appearance.OddRow.Options.UseFont      = true;
            TreeListView.Appearance.OddRow.BackColor            = System.Drawing.Color.FromArgb(250, 250, 250);
            TreeListView.Appearance.OddRow.Options.UseBackColor = true;
            // Focused, selected and hidden-selection rows share one colour, so the highlighted row
            // looks the same whether or not the list has focus.
            TreeListView.Appearance.FocusedRow.BackColor        = System.Drawing.Color.SandyBrown;
            TreeListView.Appearance.FocusedRow.Options.UseBackColor = true; // Focus row
            TreeListView.Appearance.SelectedRow.BackColor        = System.Drawing.Color.SandyBrown;
            TreeListView.Appearance.SelectedRow.Options.UseBackColor = true; // Select mouse row
            TreeListView.Appearance.HideSelectionRow.BackColor   = System.Drawing.Color.SandyBrown;
            TreeListView.Appearance.HideSelectionRow.Options.UseBackColor = true; // Deselect row
            #endregion
            //Add OPTIONS
            TreeListView.OptionsBehavior.Editable       = true;
            TreeListView.OptionsBehavior.AllowExpandOnDblClick = true;
            TreeListView.OptionsCustomization.AllowColumnMoving = false;
            TreeListView.OptionsCustomization.AllowColumnResizing = true;
            TreeListView.OptionsCustomization.AllowQuickHideColumns = false;
            TreeListView.OptionsFilter.AllowColumnMRUFilterList = false;
            TreeListView.OptionsFilter.AllowFilterEditor = false;
            TreeListView.OptionsFilter.AllowMRUFilterList = false;
            TreeListView.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.Visual;
            TreeListView.OptionsFind.AllowFindPanel = false;
            // Focus highlights the whole row, never a single cell.
            TreeListView.OptionsSelection.EnableAppearanceFocusedCell = false;
            TreeListView.OptionsSelection.EnableAppearanceFocusedRow = true;
            TreeListView.OptionsSelection.UseIndicatorForSelection = false;
            // Selection works by whole rows, and the indicator column is hidden below.
            TreeListView.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;

            // Turns off even-row colouring and keeps odd-row colouring, giving the striped look.
            TreeListView.OptionsView.EnableAppearanceEvenRow = false;
            TreeListView.OptionsView.EnableAppearanceOddRow = true;
            TreeListView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            TreeListView.OptionsView.ShowIndicator = false;

            //Estilo do nó da primeira coluna
            TreeListView.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(delegate (object sender, CustomDrawNodeCellEventArgs e) {

                // Estiliza nó da primeira coluna 
                if (e.Node.Level != 0 && !e.Node.HasChildren)
                {
                    // Leaf nodes below the root level are drawn bold. Root nodes and nodes with
                    // children keep the normal cell font. A new Font is created on each draw.
                    e.Appearance.Font = TableLayoutControlStyle.ColumnOrdered();
                }

            });



            return TreeListView;
        }

        #region Métodos Auxiliares

        /// <summary>
        /// Usar somente quando a coluna não for a primeira ou tiver filhos
        /// </summary>
        /// <param name="a_listView">ListView onde a columa será adicionada</param>
        /// <param name="a_caption">Caption da cabeçalho da coluna</param>
        /// <param name="a_fieldName">Campo a ser exibido</param>
        /// <param name="a_visible">é visivel?</param>
        public TreeListColumn CreateColumnTree(TreeList a_listView, string a_caption, string a_fieldName, bool a_visible = false)
        {
            // Columns.Add returns the index of the new column, so indexing with it returns the
            // column just added.
            return a_listView.Columns[a_listView.Columns.Add(GetColumnTree(a_caption, a_fieldName, a_visible))];
        }

        /// <summary>
        /// Usar somente quando a coluna não for a primeira ou tiver filhos
        /// </summary>
        /// <param name="a_caption">Caption da cabeçalho da coluna</param>
        /// <param name="a_fieldName">Campo a ser exibido</param>
        /// <param name="a_visible">é visivel?</param>
        public TreeListColumn GetColumnTree(string a_caption, string a_fieldName, bool a_visible = false)
        {
            // The column is read-only, cannot take focus, and cannot be moved, resized, sorted or
            // filtered. It stays hidden unless a_visible is true.
            TreeListColumn Column = new TreeListColumn();
            Column.Caption = a_caption;
            Column.Visible = a_visible;
            Column.FieldName = a_fieldName;
            Column.OptionsColumn.AllowEdit = false;
            Column.OptionsColumn.AllowFocus = false;
            Column.OptionsColumn.AllowMove = false;
            Column.OptionsColumn.AllowSize = false;
            Column.OptionsColumn.AllowSort = false;
            Column.OptionsColumn.ShowInCustomizationForm = false;
            Column.OptionsColumn.ShowInExpressionEditor = false;
            Column.OptionsFilter.AllowAutoFilter = false;
            Column.OptionsFilter.AllowFilter = false;

            return Column;
        }

        /// <summary>
        /// Usar somente quando a coluna a primeira a ser exibida
        /// </summary>
        /// <param name="a_caption">Caption da cabeçalho da coluna</param>
        /// <param name="a_fieldName">Campo a ser exibido</param>
        /// <param name="a_visible">é visivel?</param>
        public TreeListColumn GetColumn(string a_caption, string a_fieldName, bool a_visible = false)
        {
            // Builds a column with exactly the same settings as GetColumnTree.
            TreeListColumn Column = new TreeListColumn();
            Column.Caption = a_caption;
            Column.Visible = a_visible;
            Column.FieldName = a_fieldName;
            Column.OptionsColumn.AllowEdit = false;
            Column.OptionsColumn.AllowFocus = false;
            Column.OptionsColumn.AllowMove = false;
            Column.OptionsColumn.AllowSize = false;
            Column.OptionsColumn.AllowSort = false;
            Column.OptionsColumn.ShowInCustomizationForm = false;
            Column.OptionsColumn.ShowInExpressionEditor = false;
            Column.OptionsFilter.AllowAutoFilter = false;
            Column.OptionsFilter.AllowFilter = false;

            return Column;
        }
        #endregion

        #endregion
    }
}
