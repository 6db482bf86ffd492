// Stand-in for DevExpress (not served): a table cell.
using System.Drawing;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableCell
    {
        internal readonly TableRow Row;

        internal TableCell(TableRow row) { Row = row; }

        public TableCellBorders Borders { get; } = new TableCellBorders();

        public Color BackgroundColor { get; set; } = Color.Empty;

        public TableCellVerticalAlignment VerticalAlignment { get; set; }

        /// <summary>In the same unit as the table's preferred width.</summary>
        public float PreferredWidth { get; set; }

        public DocumentRange Range => Row.Table.Document.CellsRange(this, this);
    }
}
