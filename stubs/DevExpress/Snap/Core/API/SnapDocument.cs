// Stand-in for DevExpress (not served): the Snap document is the plain RichEdit document model.
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Snap.Core.API
{
    public class SnapDocument : Document
    {
    }
}
