// Stand-in for DevExpress (not served): paragraph formatting of the paragraphs a range touches,
// applied as it is set.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class ParagraphProperties
    {
        private readonly Document document;
        private readonly DocumentRange range;

        internal ParagraphProperties(Document document, DocumentRange range) { this.document = document; this.range = range; }

        public ParagraphAlignment? Alignment
        {
            set
            {
                int end = System.Math.Max(range.Start.Pos, range.End.Pos - 1);
                end = document.Chars.FindIndex(end, c => c.C == '\n');
                document.ForEachChar(document.NewRange(range.Start.Pos, end + 1), c => { if (c.C == '\n') c.Alignment = value ?? ParagraphAlignment.Left; });
            }
        }
    }
}
