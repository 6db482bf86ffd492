// Stand-in for DevExpress (not served): the order a grid column sorts its rows in.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
