// Stand-in for DevExpress (not served): one paragraph; its properties live on its end mark.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class Paragraph
    {
        private readonly DocChar mark;

        internal Paragraph(DocChar mark) { this.mark = mark; }

        public ParagraphAlignment Alignment { get => mark.Alignment; set => mark.Alignment = value; }

        public ParagraphStyle Style { get => mark.Style; set => mark.Style = value; }

        public int OutlineLevel { get => mark.OutlineLevel; set => mark.OutlineLevel = value; }
    }
}
