// Stand-in for DevExpress (not served): a click on a data cell of a grid view.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowCellClickEventArgs : EventArgs
    {
        public RowCellClickEventArgs(int rowHandle, GridColumn column, object cellValue) { RowHandle = rowHandle; Column = column; CellValue = cellValue; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
    }
}
