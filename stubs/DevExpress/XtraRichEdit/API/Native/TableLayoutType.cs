// Stand-in for DevExpress (not served): how a table's columns are sized.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum TableLayoutType
    {
        Autofit
    }
}
