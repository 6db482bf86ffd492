// Stand-in for DevExpress (not served): where a nav bar link is drawn.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraNavBar.ViewInfo
{
    public class NavLinkInfoArgs : ObjectInfoArgs
    {
        public NavLinkInfoArgs(NavBarItemLink link, Rectangle bounds) { Link = link; Bounds = bounds; State = link.State; }
        public NavBarItemLink Link { get; }
    }
}
