// Stand-in for DevExpress (not served): the child nodes of a TreeList or of a node. Add takes the
// values of the new node in the order of the TreeList's columns.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly TreeList owner;
        private readonly TreeListNode parent;

        internal TreeListNodes(TreeList owner, TreeListNode parent) { this.owner = owner; this.parent = parent; }

        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];
        public TreeListNode LastNode => nodes.Count > 0 ? nodes[nodes.Count - 1] : null;
        public TreeListNode ParentNode => parent;

        public TreeListNode Add(params object[] values)
        {
            var node = new TreeListNode(owner, parent, null);
            owner.BeginUpdate();
            try
            {
                nodes.Add(node);
                for (int i = 0; values != null && i < values.Length && i < owner.Columns.Count; i++) node.SetValue(owner.Columns[i], values[i]);
            }
            finally { owner.EndUpdate(); }
            return node;
        }

        internal void Attach(TreeListNode node) { node.ParentNode = parent; nodes.Add(node); }

        public void Clear() { nodes.Clear(); owner.NodesChanged(); }
        internal void ClearSilently() => nodes.Clear();
        public int IndexOf(TreeListNode node) => nodes.IndexOf(node);

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
