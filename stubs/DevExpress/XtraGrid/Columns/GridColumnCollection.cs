// Stand-in for DevExpress (not served): the columns of a grid view (Add returns the index).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> columns = new List<GridColumn>();
        private readonly ColumnView view;
        internal GridColumnCollection(ColumnView view) { this.view = view; }

        public int Count => columns.Count;
        public GridColumn this[int index] => columns[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public GridColumn ColumnByFieldName(string fieldName) => columns.FirstOrDefault(c => c.FieldName == fieldName);

        public int Add(GridColumn column)
        {
            int index = columns.IndexOf(column);
            if (index >= 0) return index;
            int visibleIndex = column.VisibleIndex;
            columns.Add(column);
            column.View = view;
            column.SetVisibleIndex(-1);
            if (visibleIndex >= 0) column.VisibleIndex = visibleIndex;
            view.OnColumnsChanged();
            return columns.Count - 1;
        }

        public GridColumn AddField(string fieldName)
        {
            var column = new GridColumn { FieldName = fieldName };
            Add(column);
            return column;
        }

        public GridColumn AddVisible(string fieldName, string caption = null)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = caption ?? fieldName };
            Add(column);
            column.Visible = true;
            return column;
        }

        public void Remove(GridColumn column)
        {
            if (!columns.Contains(column)) return;
            column.VisibleIndex = -1;
            columns.Remove(column);
            column.View = null;
            view.OnColumnsChanged();
        }

        public void Clear()
        {
            foreach (var c in columns) { c.View = null; c.SetVisibleIndex(-1); }
            columns.Clear();
            view.OnColumnsChanged();
        }

        public bool Contains(GridColumn column) => columns.Contains(column);

        public IEnumerator<GridColumn> GetEnumerator() => columns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
