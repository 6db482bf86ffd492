// Stand-in for DevExpress (not served): the cell of a layout item in a table layout (0-based row
// and column) and how many rows and columns it spans.
using System;

namespace DevExpress.XtraLayout
{
    public class OptionsTableLayoutItem
    {
        private int rowIndex, columnIndex, rowSpan = 1, columnSpan = 1;

        public int RowIndex { get => rowIndex; set { rowIndex = value; OnChanged(); } }
        public int ColumnIndex { get => columnIndex; set { columnIndex = value; OnChanged(); } }
        public int RowSpan { get => rowSpan; set { rowSpan = value; OnChanged(); } }
        public int ColumnSpan { get => columnSpan; set { columnSpan = value; OnChanged(); } }

        internal event EventHandler Changed;
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}
