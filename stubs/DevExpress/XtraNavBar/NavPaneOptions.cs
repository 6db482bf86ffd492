// Stand-in for DevExpress (not served): the navigation pane settings of a NavBarControl: open
// (ExpandedWidth wide) or collapsed to a narrow strip, and whether its header has the button
// that switches between the two.
namespace DevExpress.XtraNavBar
{
    public class NavPaneOptions
    {
        private readonly NavBarControl owner;
        private NavPaneState state;
        private int expandedWidth = 200;
        internal NavPaneOptions(NavBarControl owner) { this.owner = owner; }

        public int ExpandedWidth { get => expandedWidth; set { expandedWidth = value; owner.ApplyPaneState(); } }
        public NavPaneState NavPaneState { get => state; set { state = value; owner.ApplyPaneState(); } }
        public bool ShowExpandButton { get; set; } = true;
    }
}
