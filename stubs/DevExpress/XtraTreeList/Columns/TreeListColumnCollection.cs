// Stand-in for DevExpress (not served): the columns of a TreeList, laid side by side.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }

        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public TreeListColumn AddField(string fieldName)
        {
            var column = new TreeListColumn { FieldName = fieldName, Caption = fieldName };
            Add(column);
            return column;
        }

        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); Relayout(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Relayout(); }

        private void Relayout()
        {
            int left = 0;
            foreach (var c in this.Where(c => c.Visible)) { c.Left = left; left += c.Width; }
            owner.ColumnsChanged();
        }
    }
}
