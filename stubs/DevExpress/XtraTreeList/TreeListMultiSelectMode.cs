// Stand-in for DevExpress (not served): how nodes of a TreeList are selected.
namespace DevExpress.XtraTreeList
{
    public enum TreeListMultiSelectMode { RowSelect, CellSelect }
}
