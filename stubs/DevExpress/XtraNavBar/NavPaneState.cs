// Stand-in for DevExpress (not served): whether a navigation pane is open or shrunk to a strip.
namespace DevExpress.XtraNavBar
{
    public enum NavPaneState { Expanded, Collapsed }
}
