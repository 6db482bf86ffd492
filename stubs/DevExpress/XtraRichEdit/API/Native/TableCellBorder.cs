// Stand-in for DevExpress (not served): one border of a cell.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableCellBorder
    {
        public TableBorderLineStyle LineStyle { get; set; }
    }
}
