// Stand-in for DevExpress (not served): a table cell border's line.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum TableBorderLineStyle
    {
        Single, Nil
    }
}
