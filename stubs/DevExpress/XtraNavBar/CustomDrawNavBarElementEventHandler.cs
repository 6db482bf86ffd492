// Stand-in for DevExpress (not served): handler that draws a nav bar element.
namespace DevExpress.XtraNavBar
{
    public delegate void CustomDrawNavBarElementEventHandler(object sender, CustomDrawNavBarElementEventArgs e);
}
