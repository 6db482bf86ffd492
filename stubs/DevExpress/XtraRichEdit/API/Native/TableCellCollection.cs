// Stand-in for DevExpress (not served): a row's cells.
using System.Collections.Generic;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableCellCollection
    {
        private readonly List<TableCell> cells;

        internal TableCellCollection(List<TableCell> cells) { this.cells = cells; }

        public int Count => cells.Count;

        public TableCell this[int index] => cells[index];
    }
}
