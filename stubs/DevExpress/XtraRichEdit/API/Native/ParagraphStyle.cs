// Stand-in for DevExpress (not served): a named paragraph style.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class ParagraphStyle
    {
        internal ParagraphStyle(string name) { Name = name; }

        public string Name { get; }
    }
}
