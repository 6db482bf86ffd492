// Stand-in for DevExpress (not served): where a grid view's new-row line sits.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition { None, Top, Bottom }
}
