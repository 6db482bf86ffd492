// Stand-in for DevExpress (not served): one character of the plain document model, with its own
// formatting. A '\n' ends a paragraph (or a table cell) and keeps the paragraph's properties;
// '\f' is a page break; a field stands as one '\uFFFC' character.
using System.Drawing;

namespace DevExpress.XtraRichEdit.API.Native
{
    internal class DocChar
    {
        public char C;
        public string FontName;
        public float? FontSize;
        public bool Bold;
        public Color? ForeColor;
        public ParagraphAlignment Alignment;
        public ParagraphStyle Style;
        public int OutlineLevel;
        public TableCell Cell;
        public Field Field;

        public DocChar(char c) { C = c; }

        public void CopyFormat(DocChar from)
        {
            FontName = from.FontName; FontSize = from.FontSize; Bold = from.Bold; ForeColor = from.ForeColor;
        }

        public void CopyParagraph(DocChar mark)
        {
            Alignment = mark.Alignment; Style = mark.Style; OutlineLevel = mark.OutlineLevel;
        }
    }
}
