// Stand-in for DevExpress (not served): what lies under a point of a grid view.
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public int RowHandle { get; internal set; } = ColumnView.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public bool InRow { get; internal set; }
        public bool InRowCell { get; internal set; }
        public bool InGroupRow { get; internal set; }
        public bool InColumn { get; internal set; }
        public bool InColumnPanel { get; internal set; }
        public bool IsValid => InRow || InColumnPanel;
    }
}
