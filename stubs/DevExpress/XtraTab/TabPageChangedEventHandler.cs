// Stand-in for DevExpress (not served): handler of XtraTabControl.SelectedPageChanged.
namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}
