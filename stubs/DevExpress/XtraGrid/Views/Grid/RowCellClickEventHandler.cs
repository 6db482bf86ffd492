// Stand-in for DevExpress (not served): handles a click on a data cell.
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
}
