// Stand-in for DevExpress (not served): text search options.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum SearchOptions
    {
        None
    }
}
