// Stand-in for DevExpress (not served): handler of ColumnView.FocusedRowChanged.
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}
