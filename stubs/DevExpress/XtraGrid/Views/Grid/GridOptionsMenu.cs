// Stand-in for DevExpress (not served): the column menus of a grid view (none are shown here).
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsMenu
    {
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }
}
