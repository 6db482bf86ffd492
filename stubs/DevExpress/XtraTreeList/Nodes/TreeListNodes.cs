// Stand-in for DevExpress (not served): the child nodes of a TreeList or of a node.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList owner;
        private readonly TreeNodeCollection items;
        internal TreeListNodes(TreeList owner, TreeNodeCollection items) { this.owner = owner; this.items = items; }

        public int Count => items.Count;
        public TreeListNode this[int index] => (TreeListNode)items[index].Tag;

        public TreeListNode Add(params object[] values)
        {
            var node = new TreeListNode(owner);
            items.Add(node.TreeItem);
            var columns = owner.Columns.ToList();
            for (int i = 0; i < values.Length && i < columns.Count; i++) node[columns[i].FieldName] = values[i];
            return node;
        }

        public void Clear() => items.Clear();

        public IEnumerator<TreeListNode> GetEnumerator() => items.Cast<TreeNode>().Select(t => (TreeListNode)t.Tag).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
