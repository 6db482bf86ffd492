// Stand-in for DevExpress (not served): the table view of a GridControl, drawn by a WinForms
// DataGridView in virtual mode: the view hands it the cells (formatted by each column's editor
// settings or display format), group rows ("Caption: value", click to open or close), the
// RowStyle / RowCellStyle / CustomDrawCell looks, rows as high as their lines with RowAutoHeight,
// and follows its current row, selection and scrolling. Button editors shown always are buttons in
// the cells; check editors with Click handlers leave the click to them.
// ExportToXlsx writes the shown columns and rows to an .xlsx workbook.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        private struct DisplayRow { public int Handle; public bool Group; public string Text; public string Key; }

        private readonly List<DisplayRow> display = new List<DisplayRow>();
        private readonly HashSet<string> toggled = new HashSet<string>();
        private bool expandedByDefault, moving, settling;
        private int rowHeight = -1, columnPanelRowHeight = -1, lastTop = -1;

        public GridView()
        {
            OptionsView = new GridOptionsView(this);
            OptionsBehavior = new GridOptionsBehavior(this);
            OptionsSelection = new GridOptionsSelection(this);
            OptionsCustomization = new GridOptionsCustomization(this);
            foreach (var a in new[] { Appearance.HeaderPanel, Appearance.Row, Appearance.FocusedRow, Appearance.SelectedRow })
                a.Changed += (s, e) => ApplyOptions();
        }

        public GridOptionsView OptionsView { get; }
        public GridOptionsBehavior OptionsBehavior { get; }
        public GridOptionsSelection OptionsSelection { get; }
        public GridOptionsCustomization OptionsCustomization { get; }
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event EventHandler TopRowChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event RowCellClickEventHandler RowCellClick;
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        private DataGridView Grid => GridControl?.MainView == this ? GridControl.Grid : null;

        public int RowHeight { get => rowHeight; set { rowHeight = value; ApplyOptions(); } }
        public int ColumnPanelRowHeight { get => columnPanelRowHeight; set { columnPanelRowHeight = value; ApplyOptions(); } }

        /// <summary>Rows shown, group rows included.</summary>
        public override int RowCount => display.Count;

        /// <summary>The area of the grid control the view draws in (its client rectangle).</summary>
        public Rectangle ViewRect => Grid != null ? Grid.ClientRectangle : Rectangle.Empty;

        /// <summary>Index (among the rows shown) of the first row in sight.</summary>
        public int TopRowIndex
        {
            get => Grid != null && Grid.RowCount > 0 ? Math.Max(0, Grid.FirstDisplayedScrollingRowIndex) : 0;
            set { if (Grid != null && Grid.RowCount > 0) try { Grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(value, Grid.RowCount - 1)); } catch (InvalidOperationException) { } }
        }

        public int GetVisibleIndex(int rowHandle) => display.FindIndex(r => r.Handle == rowHandle);

        public void ClearGrouping() { BeginSort(); try { foreach (var c in Columns) c.GroupIndex = -1; } finally { EndSort(); } }
        public void ExpandAllGroups() { expandedByDefault = true; toggled.Clear(); OnDataRefreshed(); }

        /// <summary>Writes the value being edited in a cell into the row.</summary>
        public void PostEditor() { if (Grid != null && Grid.IsCurrentCellInEditMode) Grid.CommitEdit(DataGridViewDataErrorContexts.Commit); }
        /// <summary>
        /// This stub always returns true, whereas DevExpress returns false when the row fails
        /// validation and is not saved.
        /// </summary>
        public bool UpdateCurrentRow() { PostEditor(); Grid?.EndEdit(); return true; }
        /// <summary>Opens the editor of the focused cell.</summary>
        public void ShowEditor() { if (Grid?.CurrentCell != null && !Grid.CurrentCell.ReadOnly) Grid.BeginEdit(true); }

        public override void RefreshRow(int rowHandle)
        {
            int index = GetVisibleIndex(rowHandle);
            if (Grid != null && index >= 0 && index < Grid.RowCount) Grid.InvalidateRow(index);
        }

        /// <summary>
        /// This stub sets only column header, row, group row and row cell hits, whereas DevExpress
        /// also reports the indicator, footer, group panel and other zones.
        /// </summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo();
            if (Grid == null) return info;
            var hit = Grid.HitTest(point.X, point.Y);
            var column = hit.ColumnIndex >= 0 ? Grid.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            if (hit.Type == DataGridViewHitTestType.ColumnHeader) { info.InColumn = info.InColumnPanel = true; info.Column = column; }
            else if ((hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader) && hit.RowIndex >= 0 && hit.RowIndex < display.Count)
            {
                var row = display[hit.RowIndex];
                info.RowHandle = row.Handle;
                info.InRow = true;
                info.InGroupRow = row.Group;
                info.InRowCell = !row.Group && hit.Type == DataGridViewHitTestType.Cell;
                info.Column = row.Group ? null : column;
            }
            return info;
        }

        /// <summary>Sizes the columns to their contents (shares of the width when columns fill the grid).</summary>
        public void BestFitColumns() { if (Grid != null) foreach (DataGridViewColumn c in Grid.Columns) Fit(c); }

        internal void BestFitColumn(GridColumn column)
        {
            if (Grid == null) return;
            foreach (DataGridViewColumn c in Grid.Columns) if (c.Tag == column) Fit(c);
        }

        private void Fit(DataGridViewColumn c)
        {
            if (!(c.Tag is GridColumn column) || column.OptionsColumn.FixedWidth) return;
            int width = Math.Max(column.MinWidth, Math.Min(column.MaxWidth > 0 ? column.MaxWidth : int.MaxValue, c.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true)));
            if (c.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) c.FillWeight = width; else c.Width = width;
        }

        /// <summary>Writes the shown columns (captions, then each data row's values) to an .xlsx file.</summary>
        public void ExportToXlsx(string filePath)
        {
            // Data rows go out in data order with no group rows and no cell looks, whereas
            // DevExpress's export keeps the view's grouping and appearance.
            var columns = visibleColumns.ToList();
            var rows = Enumerable.Range(0, DataRowCount).Select(h => columns.Select(c => CellForExport(GetRowCellValue(h, c), c)).ToArray());
            XlsxWriter.Write(filePath, Name, columns.Select(c => c.GetCaption()).ToList(), rows);
        }

        /// <summary>Numbers and dates go out as they are; other values as the text the cell shows.</summary>
        private static object CellForExport(object value, GridColumn column)
            => value is DateTime || value is decimal || value is double || value is float || value is int || value is long || value is short ? value : column.GetDisplayText(value);

        // ---- data shown ----

        protected override void OnDataRefreshed()
        {
            display.Clear();
            var groups = Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
            if (groups.Count == 0) for (int h = 0; h < DataRowCount; h++) display.Add(new DisplayRow { Handle = h });
            else
            {
                var last = new string[groups.Count];
                int groupHandle = -1;
                // A group row starts wherever the value path differs from the previous data row,
                // and rows are not first sorted by the group columns. Rows with equal values that
                // are not next to each other therefore get separate groups, whereas DevExpress
                // sorts by group columns so that equal values share one group.
                for (int h = 0; h < DataRowCount; h++)
                {
                    var path = "";
                    bool open = true;
                    for (int level = 0; level < groups.Count; level++)
                    {
                        var value = GetRowCellValue(h, groups[level]);
                        path += "\u001f" + Convert.ToString(value);
                        bool isNew = last[level] != path;
                        if (isNew) { last[level] = path; for (int k = level + 1; k < groups.Count; k++) last[k] = null; }
                        if (isNew && open)
                            display.Add(new DisplayRow { Handle = groupHandle--, Group = true, Key = path, Text = new string(' ', level * 4) + groups[level].GetCaption() + ": " + groups[level].GetDisplayText(value) });
                        else if (isNew) groupHandle--;
                        open = open && (expandedByDefault ^ toggled.Contains(path));
                    }
                    if (open) display.Add(new DisplayRow { Handle = h });
                }
            }
            ShowRows();
        }

        private void ShowRows()
        {
            var grid = Grid;
            if (grid == null) return;
            moving = true;
            try
            {
                int count = grid.Columns.Count == 0 ? 0 : display.Count;
                if (grid.RowCount != count) { grid.RowCount = 0; grid.RowCount = count; }
                if (OptionsView.RowAutoHeight) FitRowHeights(grid);
                grid.Invalidate();
            }
            finally { moving = false; }
            OnFocusedRowMoved();
        }

        /// <summary>Rows as high as their text of most lines (the grid sizes no rows itself in virtual mode).</summary>
        private void FitRowHeights(DataGridView grid)
        {
            int line = (Appearance.Row.Options.UseFont && Appearance.Row.Font != null ? Appearance.Row.Font : grid.Font).Height;
            for (int i = 0; i < display.Count && i < grid.RowCount; i++)
            {
                int lines = display[i].Group ? 1 : visibleColumns.Select(c => (c.GetDisplayText(GetRowCellValue(display[i].Handle, c)) ?? "").Split('\n').Length).DefaultIfEmpty(1).Max();
                int height = Math.Max(grid.RowTemplate.Height, lines * line + 8);
                if (grid.Rows[i].Height != height) grid.Rows[i].Height = height;
            }
        }

        protected override void OnFocusedRowMoved()
        {
            var grid = Grid;
            if (grid == null || moving) return;
            int index = GetVisibleIndex(FocusedRowHandle);
            int column = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Index).DefaultIfEmpty(-1).First();
            if (index < 0 || column < 0 || index >= grid.RowCount || grid.CurrentCell?.RowIndex == index) return;
            moving = true;
            try { grid.CurrentCell = grid[column, index]; }
            catch (InvalidOperationException) { }
            finally { moving = false; }
        }

        protected override void OnSelectionChanged()
        {
            var grid = Grid;
            if (grid == null || moving) return;
            moving = true;
            try
            {
                for (int i = 0; i < display.Count && i < grid.RowCount; i++)
                {
                    bool want = !display[i].Group && selected.Contains(display[i].Handle);
                    if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect) grid.InvalidateRow(i);
                    else if (grid.Rows[i].Selected != want) grid.Rows[i].Selected = want;
                }
            }
            finally { moving = false; }
        }

        internal override void OnColumnsChanged() { base.OnColumnsChanged(); BuildColumns(); }
        internal override void OnColumnChanged(GridColumn column) => BuildColumns();

        // ---- the DataGridView ----

        protected override void OnGridControlChanged(GridControl old)
        {
            if (old != null && old.MainView == this) old.MainView = null;
            if (GridControl != null && GridControl.MainView == null) GridControl.MainView = this;
        }

        /// <summary>The grid control made this view its main view: fill its grid and follow it.</summary>
        internal void Shown()
        {
            Detach(GridControl.Grid);
            Attach(GridControl.Grid);
            BuildColumns();
            ApplyOptions();
            OnDataRefreshed();
        }

        /// <summary>The grid control shows another view now.</summary>
        internal void Hidden(DataGridView grid) => Detach(grid);

        private void Attach(DataGridView grid)
        {
            grid.CellValueNeeded += OnCellValueNeeded;
            grid.CellValuePushed += OnCellValuePushed;
            grid.CellFormatting += OnCellFormatting;
            grid.CurrentCellChanged += OnCurrentCellChanged;
            grid.SelectionChanged += OnGridSelectionChanged;
            grid.Scroll += OnGridScroll;
            grid.CellClick += OnCellClick;
            grid.MouseDown += OnGridMouseDown;
            grid.MouseUp += OnGridMouseUp;
            grid.MouseMove += OnGridMouseMove;
            grid.Click += OnGridClick;
            grid.DoubleClick += OnGridDoubleClick;
            grid.KeyDown += OnGridKeyDown;
            grid.KeyPress += OnGridKeyPress;
            grid.DataError += OnDataError;
            grid.HandleCreated += OnGridShown;
            grid.VisibleChanged += OnGridShown;
        }

        private void Detach(DataGridView grid)
        {
            grid.CellValueNeeded -= OnCellValueNeeded;
            grid.CellValuePushed -= OnCellValuePushed;
            grid.CellFormatting -= OnCellFormatting;
            grid.CurrentCellChanged -= OnCurrentCellChanged;
            grid.SelectionChanged -= OnGridSelectionChanged;
            grid.Scroll -= OnGridScroll;
            grid.CellClick -= OnCellClick;
            grid.MouseDown -= OnGridMouseDown;
            grid.MouseUp -= OnGridMouseUp;
            grid.MouseMove -= OnGridMouseMove;
            grid.Click -= OnGridClick;
            grid.DoubleClick -= OnGridDoubleClick;
            grid.KeyDown -= OnGridKeyDown;
            grid.KeyPress -= OnGridKeyPress;
            grid.DataError -= OnDataError;
            grid.HandleCreated -= OnGridShown;
            grid.VisibleChanged -= OnGridShown;
        }

        /// <summary>A grid coming into sight makes its first cell current: the view's focused row stays.</summary>
        private void OnGridShown(object sender, EventArgs e)
        {
            var grid = (DataGridView)sender;
            if (!grid.IsHandleCreated || settling) return;
            settling = true;
            grid.BeginInvoke(new MethodInvoker(() => { settling = false; OnFocusedRowMoved(); }));
        }

        private bool CheckBoxSelect => OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;

        private void BuildColumns()
        {
            var grid = Grid;
            if (grid == null) return;
            moving = true;
            try
            {
                grid.RowCount = 0;
                grid.Columns.Clear();
                if (CheckBoxSelect)
                    grid.Columns.Add(new DataGridViewCheckBoxColumn { Width = OptionsSelection.CheckBoxSelectorColumnWidth, HeaderText = "", Resizable = DataGridViewTriState.False });
                foreach (var column in visibleColumns)
                {
                    DataGridViewColumn c = column.ColumnEdit is RepositoryItemCheckEdit ? new DataGridViewCheckBoxColumn()
                        : ShowsButton(column) ? new DataGridViewButtonColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    c.Tag = column;
                    c.HeaderText = column.GetCaption();
                    c.Name = column.Name.Length > 0 ? column.Name : column.FieldName;
                    c.MinimumWidth = Math.Max(2, column.MinWidth);
                    c.Width = Math.Max(c.MinimumWidth, column.MaxWidth > 0 ? Math.Min(column.Width, column.MaxWidth) : column.Width);
                    // Every column is made unsortable, so clicking a header never sorts, whereas
                    // DevExpress sorts on a header click by default.
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    c.ReadOnly = !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly || column.ColumnEdit is RepositoryItemCheckEdit { HasClick: true };
                    c.Resizable = column.OptionsColumn.AllowSize && !column.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                    c.AutoSizeMode = OptionsView.ColumnAutoWidth && !column.OptionsColumn.FixedWidth && column.MaxWidth <= 0 ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
                    if (c.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill) c.FillWeight = Math.Max(1, column.Width);
                    if (column.AppearanceHeader.Options.UseFont) c.HeaderCell.Style.Font = column.AppearanceHeader.Font;
                    if (column.AppearanceHeader.Options.UseForeColor) c.HeaderCell.Style.ForeColor = column.AppearanceHeader.ForeColor;
                    if (!string.IsNullOrEmpty(column.ToolTip)) c.ToolTipText = column.ToolTip;
                    grid.Columns.Add(c);
                }
            }
            finally { moving = false; }
            ShowRows();
        }

        /// <summary>A button editor's column whose button shows in every cell.</summary>
        private static bool ShowsButton(GridColumn column) => column.ColumnEdit is RepositoryItemButtonEdit && column.ShowButtonMode == ShowButtonModeEnum.ShowAlways;

        internal void ApplyOptions()
        {
            var grid = Grid;
            if (grid == null || OptionsView == null || OptionsBehavior == null || OptionsSelection == null || OptionsCustomization == null) return;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.MultiSelect = OptionsSelection.MultiSelect && !CheckBoxSelect;
            grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            grid.DefaultCellStyle.WrapMode = OptionsView.RowAutoHeight ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            bool h = OptionsView.ShowHorizontalLines != DefaultBoolean.False, v = OptionsView.ShowVerticalLines != DefaultBoolean.False;
            grid.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single : h ? DataGridViewCellBorderStyle.SingleHorizontal : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            if (rowHeight > 0) grid.RowTemplate.Height = rowHeight;
            if (columnPanelRowHeight > 0) { grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing; grid.ColumnHeadersHeight = columnPanelRowHeight; }
            if (Appearance.HeaderPanel.Options.UseFont) grid.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            if (Appearance.Row.Options.UseFont) grid.DefaultCellStyle.Font = Appearance.Row.Font;
            var focus = OptionsSelection.EnableAppearanceFocusedRow && Appearance.FocusedRow.Options.UseBackColor ? Appearance.FocusedRow : Appearance.SelectedRow;
            if (focus.Options.UseBackColor) grid.DefaultCellStyle.SelectionBackColor = focus.BackColor;
            grid.DefaultCellStyle.SelectionForeColor = focus.Options.UseForeColor ? focus.ForeColor : grid.DefaultCellStyle.ForeColor.IsEmpty ? SystemColors.ControlText : grid.DefaultCellStyle.ForeColor;
            if ((grid.Columns.Count > 0 && grid.Columns[0].Tag == null) != CheckBoxSelect) BuildColumns();
            else if (rowHeight > 0 && grid.RowCount > 0) { grid.RowCount = 0; ShowRows(); }
        }

        private bool TryRow(int index, out DisplayRow row)
        {
            row = default(DisplayRow);
            if (index < 0 || index >= display.Count) return false;
            row = display[index];
            return true;
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!TryRow(e.RowIndex, out var row)) return;
            var grid = (DataGridView)sender;
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (row.Group) { e.Value = e.ColumnIndex == grid.Columns.Cast<DataGridViewColumn>().First(c => c.Tag != null).Index ? row.Text : null; if (grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) e.Value = false; return; }
            if (column == null) { e.Value = selected.Contains(row.Handle); return; }
            var value = GetRowCellValue(row.Handle, column);
            e.Value = column.ColumnEdit is RepositoryItemCheckEdit check ? (object)check.IsChecked(value) : column.GetDisplayText(value);
            if (grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && string.IsNullOrEmpty(e.Value as string))
                e.Value = ((RepositoryItemButtonEdit)column.ColumnEdit).Buttons.FirstOrDefault(b => b.Visible)?.Sign();
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!TryRow(e.RowIndex, out var row) || row.Group) return;
            var column = ((DataGridView)sender).Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null) return;
            var value = column.ColumnEdit is RepositoryItemCheckEdit check ? (e.Value is bool b && b ? check.ValueChecked : check.ValueUnchecked) : e.Value;
            SetRowCellValue(row.Handle, column, value);
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (!TryRow(e.RowIndex, out var row)) return;
            var grid = (DataGridView)sender;
            if (row.Group) { e.CellStyle.BackColor = SystemColors.Control; e.CellStyle.Font = new Font(grid.Font, FontStyle.Bold); e.CellStyle.WrapMode = DataGridViewTriState.False; return; }
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            var look = new AppearanceObject();
            Merge(look, Appearance.Row);
            if (OptionsView.EnableAppearanceEvenRow && row.Handle % 2 == 0) Merge(look, Appearance.EvenRow);
            if (OptionsView.EnableAppearanceOddRow && row.Handle % 2 == 1) Merge(look, Appearance.OddRow);
            if (column != null) Merge(look, column.AppearanceCell);
            RowStyle?.Invoke(this, new RowStyleEventArgs(row.Handle, look));
            if (column != null) RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(row.Handle, column, GetRowCellValue(row.Handle, column), look));
            // CustomDrawCell is raised while the cell is formatted, not while it is painted, so
            // only the look its handlers leave takes effect, whereas DevExpress raises it during
            // painting and lets handlers draw the cell themselves.
            if (column != null) CustomDrawCell?.Invoke(this, new RowCellCustomDrawEventArgs(row.Handle, new GridCellInfo(column, look)));
            if (look.Options.UseFont && look.Font != null) e.CellStyle.Font = look.Font;
            if (look.Options.UseForeColor) e.CellStyle.ForeColor = look.ForeColor;
            if (look.Options.UseBackColor && look.BackColor.A > 0) e.CellStyle.BackColor = look.BackColor;
            if (column?.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            else if (column?.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Center) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        private static void Merge(AppearanceObject target, AppearanceObject source)
        {
            if (source.Options.UseFont) target.Font = source.Font;
            if (source.Options.UseForeColor) target.ForeColor = source.ForeColor;
            if (source.Options.UseBackColor) target.BackColor = source.BackColor;
            target.TextOptions.HAlignment = source.Options.UseTextOptions ? source.TextOptions.HAlignment : target.TextOptions.HAlignment;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (moving || settling) return;
            var grid = (DataGridView)sender;
            int index = grid.CurrentCell?.RowIndex ?? -1;
            if (TryRow(index, out var row) && row.Handle != FocusedRowHandle) FocusedRowHandle = row.Handle;
        }

        private void OnGridSelectionChanged(object sender, EventArgs e)
        {
            if (moving || CheckBoxSelect) return;
            selected.Clear();
            foreach (DataGridViewRow r in ((DataGridView)sender).SelectedRows)
                if (TryRow(r.Index, out var row) && !row.Group) selected.Add(row.Handle);
        }

        private void OnGridScroll(object sender, ScrollEventArgs e)
        {
            int top = TopRowIndex;
            if (top == lastTop) return;
            lastTop = top;
            TopRowChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!TryRow(e.RowIndex, out var row)) return;
            // A single click anywhere on a group row opens or closes it in this stub, whereas in
            // DevExpress this takes the expand button or a double click.
            if (row.Group) { if (!toggled.Remove(row.Key)) toggled.Add(row.Key); OnDataRefreshed(); return; }
            if (e.ColumnIndex >= 0 && ((DataGridView)sender).Columns[e.ColumnIndex].Tag == null)
            {
                if (selected.Contains(row.Handle)) UnselectRow(row.Handle); else SelectRow(row.Handle);
            }
            else if (e.ColumnIndex >= 0 && ((DataGridView)sender).Columns[e.ColumnIndex].Tag is GridColumn column)
            {
                RowCellClick?.Invoke(this, new RowCellClickEventArgs(row.Handle, column, GetRowCellValue(row.Handle, column)));
                if (((DataGridView)sender).Columns[e.ColumnIndex] is DataGridViewButtonColumn) ClickButton((RepositoryItemButtonEdit)column.ColumnEdit);
                else if (column.ColumnEdit is RepositoryItemCheckEdit check && check.HasClick) ClickCheck(row.Handle, column, check);
            }
        }

        /// <summary>A cell's button was pressed: its Click, then the editor's ButtonClick (the view is the sender).</summary>
        private void ClickButton(RepositoryItemButtonEdit edit)
        {
            // Only the first visible, enabled button is pressed, wherever the click lands in the
            // cell, whereas DevExpress presses the button under the pointer.
            var button = edit.Buttons.FirstOrDefault(b => b.Visible && b.Enabled);
            if (button == null) return;
            button.RaiseClick(this);
            edit.RaiseButtonClick(this, new ButtonPressedEventArgs(button));
        }

        /// <summary>A check cell whose editor has Click handlers: they get an editor holding the cell's value and the
        /// editor's caption as its text; a value they leave changed goes into the row (unless they reloaded the rows).</summary>
        private void ClickCheck(int rowHandle, GridColumn column, RepositoryItemCheckEdit check)
        {
            var row = GetRow(rowHandle);
            using (var editor = new CheckEdit())
            {
                editor.Properties.ValueChecked = check.ValueChecked;
                editor.Properties.ValueUnchecked = check.ValueUnchecked;
                editor.Text = check.Caption;
                editor.EditValue = GetRowCellValue(rowHandle, column);
                var before = editor.EditValue;
                check.RaiseClick(editor);
                if (GetRow(rowHandle) == row && !Equals(editor.EditValue, before)) SetRowCellValue(rowHandle, column, editor.EditValue);
            }
            RefreshRow(rowHandle);
        }

        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            RaiseMouseDown(e);
            // Only the event is raised here and no menu of the view's own follows, whereas
            // DevExpress shows its built-in column header menu unless a handler stops it.
            if (e.Button == MouseButtons.Right) PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), e.Location));
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e) => RaiseMouseUp(e);
        private void OnGridMouseMove(object sender, MouseEventArgs e) => RaiseMouseMove(e);
        private void OnGridClick(object sender, EventArgs e) => RaiseClick(e);
        private void OnGridDoubleClick(object sender, EventArgs e) { if (!CalcHitInfo(((Control)sender).PointToClient(Control.MousePosition)).InGroupRow) RaiseDoubleClick(e); }
        private void OnGridKeyDown(object sender, KeyEventArgs e) => RaiseKeyDown(e);
        private void OnGridKeyPress(object sender, KeyPressEventArgs e) => RaiseKeyPress(e);
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e) => e.ThrowException = false;
    }
}
