// Stand-in for DevExpress (not served): handler of GridView.RowStyle.
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
}
