// Stand-in for DevExpress (not served): a table's default font.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableStyle
    {
        public string FontName { get; set; }

        public float? FontSize { get; set; }
    }
}
