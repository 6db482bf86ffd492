// Stand-in for DevExpress (not served): a nav bar item as it appears in one group, and the state
// it is drawn in (Hot under the mouse, Pressed while the left button is down on it).
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraNavBar
{
    public class NavBarItemLink
    {
        internal NavBarItemLink(NavBarGroup group, NavBarItem item) { Group = group; Item = item; }

        public NavBarGroup Group { get; }
        public NavBarItem Item { get; }
        public ObjectState State { get; internal set; }
    }
}
