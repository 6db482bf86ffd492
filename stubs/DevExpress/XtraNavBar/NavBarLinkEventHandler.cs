// Stand-in for DevExpress (not served): handler of a click on a nav bar link.
namespace DevExpress.XtraNavBar
{
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
}
