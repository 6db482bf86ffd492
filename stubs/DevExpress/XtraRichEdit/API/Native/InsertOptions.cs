// Stand-in for DevExpress (not served): how inserted rich text takes formatting.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum InsertOptions
    {
        MatchDestinationStyle
    }
}
