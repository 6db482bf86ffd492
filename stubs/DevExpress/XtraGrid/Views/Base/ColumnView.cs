// Stand-in for DevExpress (not served): a view of rows and columns over a data source (a list, a
// BindingSource, a DataTable). Row handles number the rows in the view's order (after the find
// filter, grouping and sorting); the focused row follows a BindingSource's position and moves it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class ColumnView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;

        private object dataSource;
        private IList list;
        private BindingSource binding;
        private string findText = "";
        private int focusedRowHandle = InvalidRowHandle;
        private int sortLock;
        protected readonly List<GridColumn> visibleColumns = new List<GridColumn>();
        protected List<int> order = new List<int>();
        protected readonly HashSet<int> selected = new HashSet<int>();

        protected ColumnView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
        private bool activeFilterEnabled = true;
        private CriteriaOperator activeFilter;
        /// <summary>The filter rows must fit to be shown (while enabled).</summary>
        public bool ActiveFilterEnabled { get => activeFilterEnabled; set { activeFilterEnabled = value; RefreshData(); } }
        public CriteriaOperator ActiveFilterCriteria { get => activeFilter; set { activeFilter = value; RefreshData(); } }
        public GridColumn FocusedColumn { get; set; }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler DataSourceChanged;

        /// <summary>The rows shown: the grid control's data source, or the one a lookup editor hands in.</summary>
        public object DataSource => dataSource;

        internal void SetDataSource(object source)
        {
            if (list is IBindingList old) old.ListChanged -= OnListChanged;
            if (binding != null) binding.PositionChanged -= OnPositionChanged;
            dataSource = source;
            list = source is IListSource ls ? ls.GetList() : source as IList;
            if (list == null && source is IEnumerable e) list = e.Cast<object>().ToList();
            binding = source as BindingSource;
            if (list is IBindingList bl) bl.ListChanged += OnListChanged;
            if (binding != null) binding.PositionChanged += OnPositionChanged;
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
            RefreshData();
            if (binding != null) OnPositionChanged(binding, EventArgs.Empty);
            else FocusedRowHandle = DataRowCount > 0 ? 0 : InvalidRowHandle;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0) { RefreshRow(GetRowHandle(e.NewIndex)); return; }
            RefreshData();
        }

        private void OnPositionChanged(object sender, EventArgs e)
        {
            int handle = binding.Position >= 0 ? GetRowHandle(binding.Position) : InvalidRowHandle;
            if (handle != focusedRowHandle) FocusedRowHandle = handle;
        }

        public int DataRowCount => order.Count;
        public virtual int RowCount => order.Count;

        /// <summary>
        /// Only handles from 0 to DataRowCount - 1 count as valid here. In DevExpress, group rows
        /// have negative handles that are valid too, but this stub builds no group rows.
        /// </summary>
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < order.Count;

        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? order[rowHandle] : -1;
        public int GetRowHandle(int dataSourceIndex) { int h = order.IndexOf(dataSourceIndex); return h >= 0 ? h : InvalidRowHandle; }

        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? list[order[rowHandle]] : null;
        public object GetFocusedRow() => GetRow(focusedRowHandle);

        public object GetRowCellValue(int rowHandle, GridColumn column) => column == null ? null : GetRowCellValue(rowHandle, column.FieldName);
        public object GetRowCellValue(int rowHandle, string fieldName) => ReadField(GetRow(rowHandle), fieldName);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(focusedRowHandle, fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(focusedRowHandle, column);

        public void SetRowCellValue(int rowHandle, GridColumn column, object value) => SetRowCellValue(rowHandle, column.FieldName, value);
        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            if (!WriteField(GetRow(rowHandle), fieldName, value)) return;
            RefreshRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, Columns.ColumnByFieldName(fieldName), value));
        }

        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>Adds a row that the data source makes (a binding list that allows it) and focuses it.</summary>
        public void AddNewRow()
        {
            // The new item is put in the list at once, and the focus goes to wherever sorting
            // places it. In DevExpress, a row added this way stays in the new item row, with the
            // handle GridControl.NewItemRowHandle, until it is committed.
            if (!(list is IBindingList source) || !source.AllowNew) return;
            source.AddNew();
            RefreshData();
            FocusedRowHandle = GetRowHandle(list.Count - 1);
        }

        /// <summary>Removes the row from the data source.</summary>
        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle) || list.IsFixedSize || list.IsReadOnly) return;
            list.RemoveAt(order[rowHandle]);
            if (!(list is IBindingList)) RefreshData();
        }

        /// <summary>A field of a row: a data column, or a property path ("Cliente.Nome") read step by step.</summary>
        internal static object ReadField(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return null;
            if (row is DataRowView drv) return drv.Row.Table.Columns.Contains(fieldName) ? drv[fieldName] : null;
            object current = row;
            foreach (var part in fieldName.Split('.'))
            {
                if (current == null) return null;
                if (current is IDictionary d) { current = d.Contains(part) ? d[part] : null; continue; }
                var p = TypeDescriptor.GetProperties(current)[part];
                if (p == null) return null;
                current = p.GetValue(current);
            }
            return current;
        }

        internal static bool WriteField(object row, string fieldName, object value)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return false;
            if (row is DataRowView drv) { drv[fieldName] = value ?? DBNull.Value; return true; }
            int dot = fieldName.LastIndexOf('.');
            var owner = dot < 0 ? row : ReadField(row, fieldName.Substring(0, dot));
            var p = owner == null ? null : TypeDescriptor.GetProperties(owner)[fieldName.Substring(dot + 1)];
            if (p == null || p.IsReadOnly) return false;
            var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            p.SetValue(owner, value == null || value is DBNull || type.IsInstanceOfType(value) ? (value is DBNull ? null : value) : Convert.ChangeType(value, type));
            return true;
        }

        public virtual int FocusedRowHandle
        {
            get => focusedRowHandle;
            set
            {
                if (value != InvalidRowHandle && !IsValidRowHandle(value) && value >= 0) value = order.Count > 0 ? order.Count - 1 : InvalidRowHandle;
                if (value == focusedRowHandle) return;
                int prev = focusedRowHandle;
                focusedRowHandle = value;
                if (binding != null && IsValidRowHandle(value) && binding.Position != order[value]) binding.Position = order[value];
                OnFocusedRowMoved();
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, value));
            }
        }

        /// <summary>Shows the focused row (the grid moves its current row).</summary>
        protected virtual void OnFocusedRowMoved() { }

        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && selected.Add(rowHandle)) OnSelectionChanged(); }
        public void UnselectRow(int rowHandle) { if (selected.Remove(rowHandle)) OnSelectionChanged(); }

        /// <summary>The selected rows; with nothing selected, the focused row.</summary>
        public int[] GetSelectedRows()
            => selected.Count > 0 ? selected.OrderBy(h => h).ToArray() : IsValidRowHandle(focusedRowHandle) ? new[] { focusedRowHandle } : new int[0];

        protected virtual void OnSelectionChanged() { }

        /// <summary>Keeps only the rows whose shown text (any visible column) holds the text.</summary>
        public void ApplyFindFilter(string text) { findText = text ?? ""; RefreshData(); }

        public void BeginSort() => sortLock++;
        public void EndSort() { if (--sortLock <= 0) { sortLock = 0; RefreshData(); } }
        /// <summary>
        /// Here BeginUpdate and EndUpdate share the sort lock, so EndUpdate reads and re-sorts the
        /// rows again. In DevExpress, BeginUpdate and EndUpdate hold back repainting, apart from
        /// the BeginSort and EndSort data lock.
        /// </summary>
        public void BeginUpdate() => BeginSort();
        public void EndUpdate() => EndSort();

        /// <summary>Grouping or sorting changed.</summary>
        internal void OnDataShapeChanged() { if (sortLock == 0) RefreshData(); }

        /// <summary>Orders the rows: the active filter, the find filter, then the grouping columns, then the sorted columns.</summary>
        public override void RefreshData()
        {
            if (sortLock > 0) return;
            var focusedIndex = GetDataSourceRowIndex(focusedRowHandle);
            var rows = Enumerable.Range(0, list?.Count ?? 0);
            if (activeFilterEnabled && activeFilter != null) rows = rows.Where(i => activeFilter.Fit(f => ReadField(list[i], f)));
            if (findText.Length > 0)
                rows = rows.Where(i => visibleColumns.Any(c => (c.GetDisplayText(ReadField(list[i], c.FieldName)) ?? "").IndexOf(findText, StringComparison.CurrentCultureIgnoreCase) >= 0));
            var keys = SortColumns();
            IOrderedEnumerable<int> sorted = null;
            foreach (var (column, descending) in keys)
            {
                Func<int, object> key = i => ReadField(list[i], column.FieldName);
                sorted = sorted == null
                    ? (descending ? rows.OrderByDescending(key, ValueComparer.Instance) : rows.OrderBy(key, ValueComparer.Instance))
                    : (descending ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance));
            }
            order = (sorted ?? rows).ToList();
            selected.RemoveWhere(h => h >= order.Count);
            OnDataRefreshed();
            int handle = focusedIndex >= 0 ? GetRowHandle(focusedIndex) : InvalidRowHandle;
            if (handle == InvalidRowHandle && order.Count > 0) handle = 0;
            if (handle != focusedRowHandle) FocusedRowHandle = handle; else OnFocusedRowMoved();
        }

        /// <summary>Grouping columns first (ascending unless sorted otherwise), then sorted columns.</summary>
        protected IEnumerable<(GridColumn column, bool descending)> SortColumns()
        {
            // Grouping columns only order the data rows here, each in its own sort direction.
            // DevExpress also builds group rows over them, which this stub does not, so in this
            // class RowCount stays equal to DataRowCount.
            foreach (var c in Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex)) yield return (c, c.SortOrder == ColumnSortOrder.Descending);
            foreach (var c in Columns.Where(c => c.GroupIndex < 0 && c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex)) yield return (c, c.SortOrder == ColumnSortOrder.Descending);
        }

        /// <summary>The rows were read again: show them.</summary>
        protected virtual void OnDataRefreshed() { }

        public virtual void RefreshRow(int rowHandle) { }

        /// <summary>A column's place among the shown columns changed (-1: hidden).</summary>
        internal void MoveColumn(GridColumn column, int index)
        {
            visibleColumns.Remove(column);
            if (index >= 0) visibleColumns.Insert(Math.Min(index, visibleColumns.Count), column);
            column.SetVisibleIndex(-1);
            for (int i = 0; i < visibleColumns.Count; i++) visibleColumns[i].SetVisibleIndex(i);
            OnColumnsChanged();
        }

        internal virtual void OnColumnsChanged() { foreach (var c in visibleColumns.Where(c => !Columns.Contains(c)).ToList()) visibleColumns.Remove(c); }
        internal virtual void OnColumnChanged(GridColumn column) { }

        /// <summary>Compares cell values of any type (nulls first; unlike types by their text).</summary>
        private class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();
            public int Compare(object x, object y)
            {
                if (x is DBNull) x = null;
                if (y is DBNull) y = null;
                if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
                if (x.GetType() == y.GetType() && x is IComparable c) return c.CompareTo(y);
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
