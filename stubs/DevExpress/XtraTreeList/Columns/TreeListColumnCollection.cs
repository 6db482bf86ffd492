// Stand-in for DevExpress (not served): the columns of a TreeList (Add returns the index).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> columns = new List<TreeListColumn>();
        private readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }

        public int Count => columns.Count;
        public TreeListColumn this[int index] => columns[index];
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => columns.FirstOrDefault(c => c.FieldName == fieldName);

        public int Add(TreeListColumn column)
        {
            int index = columns.IndexOf(column);
            if (index >= 0) return index;
            int visibleIndex = column.VisibleIndex;
            columns.Add(column);
            column.TreeList = owner;
            column.SetVisibleIndex(-1);
            if (visibleIndex >= 0) column.VisibleIndex = visibleIndex;
            owner.ColumnsChanged();
            return columns.Count - 1;
        }

        /// <summary>A new shown column for a field (caption = field name).</summary>
        public TreeListColumn AddField(string fieldName)
        {
            var column = new TreeListColumn { FieldName = fieldName, Caption = fieldName };
            Add(column);
            // This stub shows the new column at once; DevExpress adds it hidden, with Visible
            // false.
            column.Visible = true;
            return column;
        }

        public void Remove(TreeListColumn column)
        {
            if (!columns.Contains(column)) return;
            column.VisibleIndex = -1;
            columns.Remove(column);
            column.TreeList = null;
            owner.ColumnsChanged();
        }

        public void Clear()
        {
            foreach (var c in columns) { c.SetVisibleIndex(-1); c.TreeList = null; }
            columns.Clear();
            owner.ColumnsChanged();
        }


        public IEnumerator<TreeListColumn> GetEnumerator() => columns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
