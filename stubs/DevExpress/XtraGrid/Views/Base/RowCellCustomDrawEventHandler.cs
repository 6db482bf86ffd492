// Stand-in for DevExpress (not served): handler of GridView.CustomDrawCell.
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}
