// Stand-in for DevExpress (not served): a table; each cell's text stands in the document's
// character list, ended by the cell's mark.
using System.Collections.Generic;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Table
    {
        internal readonly Document Document;
        internal readonly List<TableRow> RowList = new List<TableRow>();

        internal Table(Document document)
        {
            Document = document;
            Rows = new TableRowCollection(this);
        }

        public TableRowCollection Rows { get; }

        public TableRow FirstRow => RowList[0];

        public TableStyle Style { get; } = new TableStyle();

        public TableLayoutType TableLayout { get; set; }

        /// <summary>In fiftieths of a percent of the page width, as a table fitted to the window has.</summary>
        public float PreferredWidth { get; set; } = 5000;

        public TableCell this[int rowIndex, int columnIndex] => RowList[rowIndex].CellList[columnIndex];

        public void ForEachCell(TableCellProcessorDelegate cellProcessor)
        {
            for (int r = 0; r < RowList.Count; r++)
                for (int c = 0; c < RowList[r].CellList.Count; c++) cellProcessor(RowList[r].CellList[c], r, c);
        }

        /// <summary>Puts a row of empty cells at the given row index, their marks at the given place.</summary>
        internal int InsertRow(int index, int columnCount, int at)
        {
            var row = new TableRow(this);
            RowList.Insert(index, row);
            var marks = new List<DocChar>();
            for (int c = 0; c < columnCount; c++)
            {
                var cell = new TableCell(row);
                row.CellList.Add(cell);
                marks.Add(new DocChar('\n') { Cell = cell });
            }
            Document.Insert(at, marks);
            return at + columnCount;
        }
    }
}
