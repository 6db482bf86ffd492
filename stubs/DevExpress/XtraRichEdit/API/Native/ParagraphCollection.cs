// Stand-in for DevExpress (not served): the document's paragraphs, in order.
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// The index and the position lookups both pick a newline end mark and make a new wrapper on
    /// every call.
    /// </summary>
    public class ParagraphCollection
    {
        private readonly Document document;

        internal ParagraphCollection(Document document) { this.document = document; }

        public Paragraph this[int index] => new Paragraph(document.Chars.Where(c => c.C == '\n').ElementAt(index));

        public Paragraph Get(DocumentPosition pos) => new Paragraph(document.Chars.Skip(pos.Pos).First(c => c.C == '\n'));
    }
}
