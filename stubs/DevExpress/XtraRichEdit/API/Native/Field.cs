// Stand-in for DevExpress (not served): a field stands in the document as one character. A TOC
// field's result lists the TC entries of its \f group in document order, indented by their \l
// level; other fields show nothing.
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Field
    {
        private readonly Document document;
        internal readonly string Code;
        internal string Result = "";

        internal Field(Document document, string code) { this.document = document; Code = code; }

        public DocumentRange Range
        {
            get
            {
                int i = document.Chars.FindIndex(c => c.Field == this);
                return document.NewRange(i, i + 1);
            }
        }

        public void Update()
        {
            if (!Code.StartsWith("TOC")) return;
            Result = string.Concat(document.Chars
                .Where(c => c.Field != null && c.Field.Code.StartsWith("TC ") && Switch(c.Field.Code, 'f') == Switch(Code, 'f'))
                .Select(c => new string(' ', 4 * (int.Parse(Switch(c.Field.Code, 'l') ?? "1") - 1))
                             + Regex.Match(c.Field.Code, "\"([^\"]*)\"").Groups[1].Value.Trim() + "\n"));
            document.OnChanged();
        }

        private static string Switch(string code, char name)
        {
            var match = Regex.Match(code, @"\\" + name + @"\s+(\S+)");
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}
