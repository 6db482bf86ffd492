// Stand-in for DevExpress (not served): a TreeList cell about to be drawn; handlers set its look.
using System;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance, string cellText) { Node = node; Column = column; Appearance = appearance; CellText = cellText; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
        public string CellText { get; set; }
    }
}
