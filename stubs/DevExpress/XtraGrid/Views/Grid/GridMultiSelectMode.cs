// Stand-in for DevExpress (not served): how rows of a grid view are selected (CheckBoxRowSelect:
// by a check box column in front).
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
}
