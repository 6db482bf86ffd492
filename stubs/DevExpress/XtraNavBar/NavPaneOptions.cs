// Stand-in for DevExpress (not served): the settings of a nav bar's navigation-pane view (its
// width when open, open or collapsed, the collapse button). The stand-in draws the explorer-bar
// view (the nav bar's default), in which these settings take no part.
namespace DevExpress.XtraNavBar
{
    public class NavPaneOptions
    {
        public int ExpandedWidth { get; set; } = 200;
        public NavPaneState NavPaneState { get; set; }
        public bool ShowExpandButton { get; set; } = true;
    }
}
