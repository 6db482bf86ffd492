// Stand-in for DevExpress (not served): paragraph alignment.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum ParagraphAlignment
    {
        Left, Right, Center
    }
}
