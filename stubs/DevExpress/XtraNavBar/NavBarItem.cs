// Stand-in for DevExpress (not served): an entry of a nav bar (caption, fonts per state); a
// click on one of its links raises LinkClicked.
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public class NavBarItem
    {
        public string Caption { get; set; } = "";
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHotTracked { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();

        public event NavBarLinkEventHandler LinkClicked;
        internal void RaiseLinkClicked(NavBarItemLink link) => LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link));
    }
}
