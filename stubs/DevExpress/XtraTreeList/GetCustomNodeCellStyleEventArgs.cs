// Stand-in for DevExpress (not served): a TreeList cell whose look handlers may set.
using System;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) { Node = node; Column = column; Appearance = appearance; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
}
