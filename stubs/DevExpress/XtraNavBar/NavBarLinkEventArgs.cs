// Stand-in for DevExpress (not served): the nav bar link that was clicked.
using System;

namespace DevExpress.XtraNavBar
{
    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }
}
