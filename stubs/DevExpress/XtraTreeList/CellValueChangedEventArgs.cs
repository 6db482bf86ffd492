// Stand-in for DevExpress (not served): a cell of a TreeList took a new value: its column.
using System;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column) { Column = column; }
        public TreeListColumn Column { get; }
    }
}
