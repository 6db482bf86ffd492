// Stand-in for DevExpress (not served): handler of GridView.RowCellStyle.
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
}
