// Stand-in for DevExpress (not served): character formatting of a range, applied as it is set.
using System.Drawing;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class CharacterProperties
    {
        private readonly Document document;
        private readonly DocumentRange range;

        internal CharacterProperties(Document document, DocumentRange range) { this.document = document; this.range = range; }

        public string FontName { set { document.ForEachChar(range, c => c.FontName = value); } }

        public float? FontSize { set { document.ForEachChar(range, c => c.FontSize = value); } }

        public bool? Bold { set { document.ForEachChar(range, c => c.Bold = value == true); } }

        public Color? ForeColor { set { document.ForEachChar(range, c => c.ForeColor = value); } }
    }
}
