// Stand-in for DevExpress (not served): a table cell's vertical alignment.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum TableCellVerticalAlignment
    {
        Top, Center
    }
}
