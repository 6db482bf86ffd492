// Stand-in for DevExpress (not served): handler of TreeList.FocusedNodeChanged.
namespace DevExpress.XtraTreeList
{
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}
