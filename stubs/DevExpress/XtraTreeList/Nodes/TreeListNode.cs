// Stand-in for DevExpress (not served): a row of a TreeList, with child nodes. A node made from
// the data source reads and writes its row's fields; a node added by code keeps its own values.
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>
    /// Each key (a column, a column index, where an index out of range gives no field, or a name)
    /// becomes a field name before it is read from the row or the node's own dictionary.
    /// </summary>
    public class TreeListNode
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private bool expanded, visible = true;

        internal TreeListNode(TreeList owner, TreeListNode parent, object row)
        {
            TreeList = owner;
            ParentNode = parent;
            Row = row;
            Nodes = new TreeListNodes(owner, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public int Id { get; internal set; }

        /// <summary>The data source row the node stands for (null for nodes added by code).</summary>
        internal object Row { get; }

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;
        public bool Expanded { get => expanded; set { if (expanded == value) return; expanded = value; TreeList.NodesChanged(); } }
        internal void ExpandedSilently() => expanded = true;
        public bool Visible { get => visible; set { if (visible == value) return; visible = value; TreeList.NodesChanged(); } }
        /// <summary>
        /// In this stub, Selected is read-only and true only for the focused node, unlike
        /// DevExpress, where Selected can be set and follows the selection.
        /// </summary>
        public bool Selected => TreeList.FocusedNode == this;

        /// <summary>A field's value; the key is a field name or a TreeListColumn.</summary>
        public object this[object columnId]
        {
            get => GetValue(columnId);
            set => SetValue(columnId, value);
        }

        public object GetValue(object columnId)
        {
            var field = FieldOf(columnId);
            if (Row != null) return ColumnView.ReadField(Row, field);
            return field != null && values.TryGetValue(field, out var v) ? v : null;
        }

        public void SetValue(object columnId, object value)
        {
            var field = FieldOf(columnId);
            if (field == null) return;
            if (Row != null) ColumnView.WriteField(Row, field, value);
            else values[field] = value;
            TreeList.NodeChanged(this);
        }

        public string GetDisplayText(object columnId)
        {
            var column = columnId as TreeListColumn ?? TreeList.Columns.ColumnByFieldName(FieldOf(columnId));
            return column != null ? column.GetDisplayText(GetValue(columnId)) : GetValue(columnId)?.ToString() ?? "";
        }

        private string FieldOf(object columnId)
            => columnId is TreeListColumn c ? c.FieldName : columnId is int i ? (i >= 0 && i < TreeList.Columns.Count ? TreeList.Columns[i].FieldName : null) : columnId?.ToString();

        public void ExpandAll() { TreeList.BeginUpdate(); try { SetExpanded(this, true); } finally { TreeList.EndUpdate(); } }
        public void CollapseAll() { TreeList.BeginUpdate(); try { SetExpanded(this, false); } finally { TreeList.EndUpdate(); } }

        private static void SetExpanded(TreeListNode node, bool value)
        {
            node.Expanded = value;
            foreach (var child in node.Nodes) SetExpanded(child, value);
        }
    }
}
