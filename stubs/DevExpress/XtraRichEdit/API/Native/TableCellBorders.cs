// Stand-in for DevExpress (not served): a cell's side borders.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableCellBorders
    {
        public TableCellBorder Left { get; } = new TableCellBorder();

        public TableCellBorder Right { get; } = new TableCellBorder();
    }
}
