// Stand-in for DevExpress (not served): handler of TreeList.CellValueChanged.
namespace DevExpress.XtraTreeList
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
