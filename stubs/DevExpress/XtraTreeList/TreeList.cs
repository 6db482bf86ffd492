// Stand-in for DevExpress (not served): a tree with columns, drawn by a WinForms DataGridView in
// virtual mode: one grid row per node in sight (the children of open nodes), the first shown
// column indented by level with a +/- sign that opens and closes the node. Nodes come from the
// data source (each row's ParentFieldName names the KeyFieldName of its parent; rows without a
// parent are roots) or are added by code. The focused node follows a BindingSource's position.
// Column headers show their image from ColumnsImageList beside the caption.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control
    {
        private readonly DataGridView grid;
        private readonly Label captionBar = new Label { Dock = DockStyle.Top, Visible = false, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlLight };
        private readonly List<TreeListColumn> visibleColumns = new List<TreeListColumn>();
        private readonly List<TreeListNode> shown = new List<TreeListNode>();
        private object dataSource;
        private IList list;
        private BindingSource binding;
        private TreeListNode focusedNode;
        private int updating, rowHeight = -1, columnPanelRowHeight = -1;
        private bool moving, settling;
        private string caption = "";

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            OptionsView = new TreeListOptionsView(this);
            OptionsBehavior = new TreeListOptionsBehavior(this);
            OptionsCustomization = new TreeListOptionsCustomization(this);
            grid = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
                BorderStyle = System.Windows.Forms.BorderStyle.None, BackgroundColor = SystemColors.Window, RowHeadersVisible = false,
            };
            Controls.Add(grid);
            Controls.Add(captionBar);
            grid.CellValueNeeded += OnCellValueNeeded;
            grid.CellValuePushed += OnCellValuePushed;
            grid.CellFormatting += OnCellFormatting;
            grid.CellPainting += OnCellPainting;
            grid.CurrentCellChanged += OnCurrentCellChanged;
            grid.CellMouseClick += OnCellMouseClick;
            grid.CellMouseDoubleClick += OnCellMouseDoubleClick;
            grid.DataError += (s, e) => e.ThrowException = false;
            grid.HandleCreated += OnGridShown;
            grid.VisibleChanged += OnGridShown;
            grid.MouseDown += (s, e) =>
            {
                var p = Translate(e.Location);
                OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                // Raised on each right button press, and no menu follows, so Allow is not read
                // here and a handler must show its own menu; DevExpress fills the event's
                // arguments with a ready menu for headers and other areas.
                if (e.Button == MouseButtons.Right) PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(CalcHitInfo(p), p));
            };
            grid.MouseUp += (s, e) => { var p = Translate(e.Location); OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta)); };
            grid.MouseClick += (s, e) => { var p = Translate(e.Location); OnMouseClick(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta)); };
            grid.MouseMove += (s, e) => { var p = Translate(e.Location); OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta)); };
            grid.Click += (s, e) => OnClick(e);
            grid.KeyDown += (s, e) =>
            {
                OnKeyDown(e);
                if (e.Handled || focusedNode == null) return;
                if (e.KeyCode == Keys.Right && focusedNode.HasChildren && !focusedNode.Expanded) { focusedNode.Expanded = true; e.Handled = true; }
                else if (e.KeyCode == Keys.Left && focusedNode.Expanded) { focusedNode.Expanded = false; e.Handled = true; }
            };
            grid.KeyPress += (s, e) => OnKeyPress(e);
            Size = new Size(300, 200);
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListOptionsView OptionsView { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; }
        public TreeListOptionsCustomization OptionsCustomization { get; }
        /// <summary>
        /// Kept but not applied: the grid allows one full-row selection at a time, while DevExpress
        /// lets several nodes be selected when MultiSelect is true.
        /// </summary>
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        /// <summary>
        /// Stored only; no filter is applied here, unlike DevExpress, which switches the active
        /// filter on and off with this flag.
        /// </summary>
        public bool ActiveFilterEnabled { get; set; } = true;
        /// <summary>
        /// Stored only; the inner grid keeps the borderless style set in the constructor, while
        /// DevExpress draws the control's border in this style.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public object ColumnsImageList { get; set; }
        public string KeyFieldName { get; set; } = "";
        public string ParentFieldName { get; set; } = "";

        public string Caption { get => caption; set { caption = value ?? ""; ApplyOptions(); } }
        public int RowHeight { get => rowHeight; set { rowHeight = value; ApplyOptions(); } }
        public int ColumnPanelRowHeight { get => columnPanelRowHeight; set { columnPanelRowHeight = value; ApplyOptions(); } }

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        // ---- data ----

        public object DataSource
        {
            get => dataSource;
            set
            {
                if (list is IBindingList old) old.ListChanged -= OnListChanged;
                if (binding != null) binding.PositionChanged -= OnPositionChanged;
                dataSource = value;
                list = value is IListSource ls ? ls.GetList() : value as IList;
                binding = value as BindingSource;
                if (list is IBindingList bl) bl.ListChanged += OnListChanged;
                if (binding != null) binding.PositionChanged += OnPositionChanged;
                RefreshDataSource();
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { grid.Invalidate(); return; }
            RefreshDataSource();
        }

        private void OnPositionChanged(object sender, EventArgs e)
        {
            if (moving || binding.Position < 0 || binding.Position >= list.Count) return;
            var row = list[binding.Position];
            var node = AllNodes(Nodes).FirstOrDefault(n => n.Row == row);
            if (node != null) FocusedNode = node;
        }

        /// <summary>Builds the nodes again from the data source (open nodes stay open).</summary>
        public void RefreshDataSource()
        {
            if (list == null) { if (dataSource == null) { Nodes.ClearSilently(); NodesChanged(); } return; }
            var open = new HashSet<object>(AllNodes(Nodes).Where(n => n.Expanded && n.Row != null).Select(n => KeyOf(n.Row)));
            var focusedRow = focusedNode?.Row;
            Nodes.ClearSilently();
            var byKey = new Dictionary<object, TreeListNode>();
            var made = new List<TreeListNode>();
            foreach (var row in list)
            {
                var node = new TreeListNode(this, null, row) { Id = made.Count };
                made.Add(node);
                var key = KeyOf(row);
                if (key != null && !byKey.ContainsKey(key)) byKey[key] = node;
            }
            foreach (var node in made)
            {
                var parentKey = ParentFieldName.Length > 0 ? Normalize(DevExpress.XtraGrid.Views.Base.ColumnView.ReadField(node.Row, ParentFieldName)) : null;
                if (parentKey != null && byKey.TryGetValue(parentKey, out var parent) && parent != node) parent.Nodes.Attach(node);
                else Nodes.Attach(node);
            }
            foreach (var node in made) if (open.Contains(KeyOf(node.Row) ?? new object())) node.ExpandedSilently();
            focusedNode = made.FirstOrDefault(n => n.Row == focusedRow && focusedRow != null);
            NodesChanged();
            if (focusedNode == null && shown.Count > 0) FocusedNode = shown[0];
        }

        private object KeyOf(object row) => KeyFieldName.Length > 0 ? Normalize(DevExpress.XtraGrid.Views.Base.ColumnView.ReadField(row, KeyFieldName)) : null;
        private static object Normalize(object value) => value is DBNull ? null : value;

        private static IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
        {
            foreach (var n in nodes)
            {
                yield return n;
                foreach (var c in AllNodes(n.Nodes)) yield return c;
            }
        }


        public void ClearNodes() => Nodes.Clear();
        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();

        // ---- nodes in sight ----

        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (--updating <= 0) { updating = 0; NodesChanged(); } }

        internal void NodesChanged()
        {
            if (updating > 0) return;
            shown.Clear();
            AddShown(Nodes);
            ShowRows();
        }

        private void AddShown(TreeListNodes nodes)
        {
            foreach (var n in nodes)
            {
                if (!n.Visible) continue;
                shown.Add(n);
                if (n.Expanded) AddShown(n.Nodes);
            }
        }

        internal void NodeChanged(TreeListNode node)
        {
            if (updating > 0) return;
            int i = shown.IndexOf(node);
            if (i >= 0 && i < grid.RowCount) grid.InvalidateRow(i);
        }

        public TreeListNode FocusedNode
        {
            get => focusedNode;
            set
            {
                if (focusedNode == value) return;
                var old = focusedNode;
                focusedNode = value;
                for (var p = value?.ParentNode; p != null; p = p.ParentNode) if (!p.Expanded) p.ExpandedSilently();
                if (value != null && !shown.Contains(value)) NodesChanged();
                ShowFocused();
                if (binding != null && value?.Row != null)
                {
                    int index = list.IndexOf(value.Row);
                    moving = true;
                    try { if (index >= 0 && binding.Position != index) binding.Position = index; } finally { moving = false; }
                }
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }

        /// <summary>Index of a node among its parent's children (or among the roots).</summary>
        public int GetNodeIndex(TreeListNode node) => node == null ? -1 : (node.ParentNode?.Nodes ?? Nodes).IndexOf(node);
        public TreeListNode GetNodeByVisibleIndex(int visibleIndex) => visibleIndex >= 0 && visibleIndex < shown.Count ? shown[visibleIndex] : null;

        /// <summary>The column of the current cell (before any, the first shown column).</summary>
        public TreeListColumn FocusedColumn => grid.CurrentCell?.OwningColumn.Tag as TreeListColumn ?? visibleColumns.FirstOrDefault();

        public void RefreshNode(TreeListNode node) => NodeChanged(node);
        public void ExpandAll() { BeginUpdate(); try { foreach (var n in AllNodes(Nodes)) n.ExpandedSilently(); } finally { EndUpdate(); } }
        public void CollapseAll() { BeginUpdate(); try { foreach (var n in AllNodes(Nodes)) n.Expanded = false; } finally { EndUpdate(); } }

        /// <summary>Writes the value being edited in a cell into the node.</summary>
        public void PostEditor() { if (grid.IsCurrentCellInEditMode) grid.CommitEdit(DataGridViewDataErrorContexts.Commit); }

        // ---- columns ----

        internal void MoveColumn(TreeListColumn column, int index)
        {
            visibleColumns.Remove(column);
            if (index >= 0) visibleColumns.Insert(Math.Min(index, visibleColumns.Count), column);
            column.SetVisibleIndex(-1);
            for (int i = 0; i < visibleColumns.Count; i++) visibleColumns[i].SetVisibleIndex(i);
            ColumnsChanged();
        }

        internal void ColumnsChanged()
        {
            visibleColumns.RemoveAll(c => c.TreeList != this);
            BuildColumns();
        }

        private bool IsCheckColumn(TreeListColumn column)
            => column.ColumnEdit is RepositoryItemCheckEdit || AllNodes(Nodes).Take(50).Select(n => n.GetValue(column)).FirstOrDefault(v => v != null) is bool;

        private void BuildColumns()
        {
            moving = true;
            try
            {
                grid.RowCount = 0;
                grid.Columns.Clear();
                foreach (var column in visibleColumns)
                {
                    var c = IsCheckColumn(column) ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    c.Tag = column;
                    c.HeaderText = column.GetCaption();
                    c.MinimumWidth = Math.Max(2, column.MinWidth);
                    c.Width = Math.Max(c.MinimumWidth, column.Width);
                    // Header clicks never sort here, while DevExpress sorts the nodes within each
                    // level by a clicked column.
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    c.ReadOnly = !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly;
                    c.Resizable = column.OptionsColumn.AllowSize && !column.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                    if (column.AppearanceHeader.Options.UseFont) c.HeaderCell.Style.Font = column.AppearanceHeader.Font;
                    grid.Columns.Add(c);
                }
            }
            finally { moving = false; }
            ShowRows();
        }

        public void BestFitColumns()
        {
            foreach (DataGridViewColumn c in grid.Columns)
                if (c.Tag is TreeListColumn column && !column.OptionsColumn.FixedWidth)
                    c.Width = Math.Max(column.MinWidth, c.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true));
        }

        internal void ApplyOptions()
        {
            if (OptionsView == null || OptionsBehavior == null || OptionsCustomization == null) return;
            grid.ColumnHeadersVisible = OptionsView.ShowColumns;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.ReadOnly = !OptionsBehavior.Editable;
            // AllowColumnMoving is not applied: the grid's column dragging stays off, as
            // DataGridView's AllowUserToOrderColumns defaults to false, while DevExpress lets
            // users drag headers when it is true.
            grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            captionBar.Visible = OptionsView.ShowCaption;
            captionBar.Text = caption;
            if (Appearance.Caption.Options.UseFont) captionBar.Font = Appearance.Caption.Font;
            captionBar.Height = captionBar.Font.Height + 8;
            if (Appearance.HeaderPanel.Options.UseFont) grid.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            if (Appearance.Row.Options.UseFont) grid.DefaultCellStyle.Font = Appearance.Row.Font;
            if (Appearance.FocusedRow.Options.UseBackColor) grid.DefaultCellStyle.SelectionBackColor = Appearance.FocusedRow.BackColor;
            grid.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            if (rowHeight > 0) grid.RowTemplate.Height = rowHeight;
            if (columnPanelRowHeight > 0) { grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing; grid.ColumnHeadersHeight = columnPanelRowHeight; }
            if (rowHeight > 0 && grid.RowCount > 0) { grid.RowCount = 0; ShowRows(); }
        }

        // ---- the DataGridView ----

        private void ShowRows()
        {
            if (updating > 0) return;
            if (grid.Columns.Count > 0 && visibleColumns.Any(c => IsCheckColumn(c) != (grid.Columns[visibleColumns.IndexOf(c)] is DataGridViewCheckBoxColumn))) { BuildColumns(); return; }
            moving = true;
            try
            {
                int count = grid.Columns.Count == 0 ? 0 : shown.Count;
                if (grid.RowCount != count) { grid.RowCount = 0; grid.RowCount = count; }
                grid.Invalidate();
            }
            finally { moving = false; }
            ShowFocused();
        }

        private void ShowFocused()
        {
            int index = shown.IndexOf(focusedNode);
            if (index < 0 || index >= grid.RowCount || grid.Columns.Count == 0 || grid.CurrentCell?.RowIndex == index) return;
            moving = true;
            try { grid.CurrentCell = grid[0, index]; }
            catch (InvalidOperationException) { }
            finally { moving = false; }
        }

        private Point Translate(Point gridPoint) => PointToClient(grid.PointToScreen(gridPoint));

        /// <summary>What lies under a point of the tree list (its own coordinates).</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var p = grid.PointToClient(PointToScreen(point));
            var hit = grid.HitTest(p.X, p.Y);
            var column = hit.ColumnIndex >= 0 ? grid.Columns[hit.ColumnIndex].Tag as TreeListColumn : null;
            // A click on the +/- sign is reported as Cell with its node, and row headers or the
            // space below the rows as Empty, whereas DevExpress gives separate hit kinds, such as
            // Button for an expand button.
            if (hit.Type == DataGridViewHitTestType.ColumnHeader) return new TreeListHitInfo(column != null ? HitInfoType.Column : HitInfoType.None, column, null);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.RowIndex < shown.Count) return new TreeListHitInfo(HitInfoType.Cell, column, shown[hit.RowIndex]);
            return new TreeListHitInfo(HitInfoType.Empty, null, null);
        }

        private string Sign(TreeListNode node) => new string(' ', node.Level * 4) + (node.HasChildren ? (node.Expanded ? "- " : "+ ") : "   ");

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= shown.Count || !(grid.Columns[e.ColumnIndex].Tag is TreeListColumn column)) return;
            var node = shown[e.RowIndex];
            var value = node.GetValue(column);
            if (grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) { e.Value = column.ColumnEdit is RepositoryItemCheckEdit check ? check.IsChecked(value) : value is bool b && b; return; }
            var text = column.GetDisplayText(value);
            // The indent and sign become part of the first column's text, so the text handed to
            // CustomDrawNodeCell and the widths from BestFitColumns include them, unlike
            // DevExpress, which draws indents and expand buttons outside the cell text.
            e.Value = e.ColumnIndex == 0 ? Sign(node) + text : text;
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= shown.Count || !(grid.Columns[e.ColumnIndex].Tag is TreeListColumn column)) return;
            var value = e.Value;
            if (column.ColumnEdit is RepositoryItemCheckEdit check) value = value is bool b && b ? check.ValueChecked : check.ValueUnchecked;
            else if (e.ColumnIndex == 0 && value is string s) value = s.TrimStart(' ', '+', '-');
            shown[e.RowIndex].SetValue(column, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(column));
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex >= shown.Count || !(grid.Columns[e.ColumnIndex].Tag is TreeListColumn column)) return;
            var node = shown[e.RowIndex];
            var look = new AppearanceObject();
            if (Appearance.Row.Options.UseFont) look.Font = Appearance.Row.Font;
            if (OptionsView.EnableAppearanceOddRow && e.RowIndex % 2 == 1 && Appearance.OddRow.Options.UseBackColor) look.BackColor = Appearance.OddRow.BackColor;
            if (OptionsView.EnableAppearanceEvenRow && e.RowIndex % 2 == 0 && Appearance.EvenRow.Options.UseBackColor) look.BackColor = Appearance.EvenRow.BackColor;
            // CustomDrawNodeCell comes during formatting with only node, column, look and text,
            // and no graphics, so handlers can change the look but not paint the cell as in
            // DevExpress; NodeCellStyle runs after it, so its changes win.
            CustomDrawNodeCell?.Invoke(this, new CustomDrawNodeCellEventArgs(node, column, look, Convert.ToString(e.Value)));
            NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(node, column, look));
            if (look.Options.UseFont && look.Font != null) e.CellStyle.Font = look.Font;
            if (look.Options.UseForeColor) e.CellStyle.ForeColor = look.ForeColor;
            if (look.Options.UseBackColor && look.BackColor.A > 0) e.CellStyle.BackColor = look.BackColor;
        }

        /// <summary>A header with an image from ColumnsImageList: image and caption side by side, placed by ImageAlignment.</summary>
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || !(grid.Columns[e.ColumnIndex].Tag is TreeListColumn column)) return;
            // Only a WinForms ImageList gives header images here; DevExpress also takes its own
            // image collections.
            if (!(ColumnsImageList is ImageList images) || column.ImageIndex < 0 || column.ImageIndex >= images.Images.Count) return;
            var image = images.Images[column.ImageIndex];
            var text = Convert.ToString(e.FormattedValue);
            int textWidth = text.Length > 0 ? TextRenderer.MeasureText(text, e.CellStyle.Font).Width : 0;
            var b = e.CellBounds;
            int x = column.ImageAlignment == StringAlignment.Center ? b.X + (b.Width - image.Width - textWidth) / 2
                : column.ImageAlignment == StringAlignment.Far ? b.Right - image.Width - textWidth - 4 : b.X + 4;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            e.Graphics.DrawImage(image, x, b.Y + (b.Height - image.Height) / 2);
            if (textWidth > 0) TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, new Rectangle(x + image.Width, b.Y, textWidth, b.Height), e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter);
            e.Handled = true;
        }

        /// <summary>A grid coming into sight makes its first cell current: the focused node stays.</summary>
        private void OnGridShown(object sender, EventArgs e)
        {
            if (!grid.IsHandleCreated || settling) return;
            settling = true;
            grid.BeginInvoke(new MethodInvoker(() => { settling = false; ShowFocused(); }));
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (moving || settling) return;
            int index = grid.CurrentCell?.RowIndex ?? -1;
            if (index >= 0 && index < shown.Count) FocusedNode = shown[index];
        }

        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= shown.Count || e.ColumnIndex != 0) return;
            var node = shown[e.RowIndex];
            int signEnd = TextRenderer.MeasureText(Sign(node), grid.Font).Width;
            if (node.HasChildren && e.X < signEnd) node.Expanded = !node.Expanded;
        }

        private void OnCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < shown.Count && OptionsBehavior.AllowExpandOnDblClick && shown[e.RowIndex].HasChildren)
                shown[e.RowIndex].Expanded = !shown[e.RowIndex].Expanded;
            OnDoubleClick(EventArgs.Empty);
        }

        /// <summary>Writes the shown columns of every node (children after their parent) to an .xlsx file.</summary>
        public void ExportToXlsx(string filePath)
        {
            var rows = AllNodes(Nodes).Select(n => visibleColumns.Select((c, i) =>
            {
                var value = n.GetValue(c);
                return value is DateTime || value is decimal || value is double || value is int || value is long ? value : (i == 0 ? new string(' ', n.Level * 2) : "") + c.GetDisplayText(value);
            }).ToArray());
            DevExpress.XtraGrid.XlsxWriter.Write(filePath, caption, visibleColumns.Select(c => c.GetCaption()).ToList(), rows);
        }
    }
}
