// Stand-in for DevExpress (not served): a grid cell being drawn: its column and the look it is
// drawn with.
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfo
    {
        public GridCellInfo(GridColumn column, AppearanceObject appearance) { Column = column; Appearance = appearance; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
}
