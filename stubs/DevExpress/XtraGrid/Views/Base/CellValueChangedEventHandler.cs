// Stand-in for DevExpress (not served): handler of ColumnView.CellValueChanged.
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
