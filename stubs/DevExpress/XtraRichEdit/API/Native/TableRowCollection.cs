// Stand-in for DevExpress (not served): a table's rows.
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableRowCollection
    {
        private readonly Table table;

        internal TableRowCollection(Table table) { this.table = table; }

        public TableRow Last => table.RowList.Last();

        /// <summary>A new row with as many empty cells as the given row, their widths copied.</summary>
        public TableRow InsertAfter(int rowIndex)
        {
            var above = table.RowList[rowIndex];
            table.InsertRow(rowIndex + 1, above.CellList.Count, above.Range.End.Pos);
            var row = table.RowList[rowIndex + 1];
            for (int c = 0; c < row.CellList.Count; c++) row.CellList[c].PreferredWidth = above.CellList[c].PreferredWidth;
            return row;
        }
    }
}
