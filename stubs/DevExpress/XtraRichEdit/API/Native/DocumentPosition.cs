// Stand-in for DevExpress (not served): a place in the document, kept in step with later edits
// (text inserted at or before it moves it on).
namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        internal int Pos;

        internal DocumentPosition(int pos) { Pos = pos; }

        public int ToInt() { return Pos; }
    }
}
