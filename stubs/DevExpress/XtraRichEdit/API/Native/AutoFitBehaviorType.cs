// Stand-in for DevExpress (not served): how a new table fits the page.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum AutoFitBehaviorType
    {
        AutoFitToWindow
    }
}
