// Stand-in for DevExpress (not served): a table row.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableRow
    {
        internal readonly Table Table;
        internal readonly List<TableCell> CellList = new List<TableCell>();

        internal TableRow(Table table)
        {
            Table = table;
            Cells = new TableCellCollection(CellList);
        }

        public TableCellCollection Cells { get; }

        public int Index => Table.RowList.IndexOf(this);

        public DocumentRange Range => Table.Document.CellsRange(CellList.First(), CellList.Last());
    }
}
