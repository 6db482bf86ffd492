// Stand-in for DevExpress (not served): when group footers show (never, here).
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }
}
