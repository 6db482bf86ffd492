// Stand-in for DevExpress (not served): the callback of Table.ForEachCell.
namespace DevExpress.XtraRichEdit.API.Native
{
    public delegate void TableCellProcessorDelegate(TableCell cell, int rowIndex, int cellIndex);
}
