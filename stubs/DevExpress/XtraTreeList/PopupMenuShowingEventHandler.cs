// Stand-in for DevExpress (not served): handler of TreeList.PopupMenuShowing.
namespace DevExpress.XtraTreeList
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}
