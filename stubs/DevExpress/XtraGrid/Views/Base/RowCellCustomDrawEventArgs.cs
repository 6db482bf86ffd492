// Stand-in for DevExpress (not served): a grid cell about to be drawn: its row and the cell (a
// GridCellInfo whose Appearance handlers change).
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, object cell) { RowHandle = rowHandle; Cell = cell; }
        public int RowHandle { get; }
        public object Cell { get; }
    }
}
