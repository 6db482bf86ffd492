// Stand-in for DevExpress (not served): a stretch of the document between two positions.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentRange
    {
        internal DocumentRange(DocumentPosition start, DocumentPosition end) { Start = start; End = end; }

        public DocumentPosition Start { get; }

        public DocumentPosition End { get; }
    }
}
