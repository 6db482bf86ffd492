// Stand-in for DevExpress (not served): a TreeList row, one value per column, with child nodes.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal readonly TreeNode TreeItem = new TreeNode();
        private readonly TreeList owner;

        internal TreeListNode(TreeList owner)
        {
            this.owner = owner;
            TreeItem.Tag = this;
            Nodes = new TreeListNodes(owner, TreeItem.Nodes);
        }

        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode => TreeItem.Parent?.Tag as TreeListNode;
        public object Tag { get; set; }

        public object this[string fieldName]
        {
            get => values.TryGetValue(fieldName, out var v) ? v : null;
            set { values[fieldName] = value; Refresh(); }
        }

        public object GetValue(string fieldName) => this[fieldName];
        public void SetValue(string fieldName, object value) => this[fieldName] = value;

        private void Refresh()
        {
            var shown = owner.Columns.Count > 0
                ? owner.Columns.Where(c => c.Visible).Select(c => this[c.FieldName])
                : values.Values;
            TreeItem.Text = string.Join("  ", shown.Select(v => v?.ToString() ?? ""));
        }
    }
}
