// Stand-in for DevExpress (not served): creates fields and updates them all.
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class FieldCollection
    {
        private readonly Document document;

        internal FieldCollection(Document document) { this.document = document; }

        public Field Create(DocumentPosition start, string code)
        {
            var field = new Field(document, code);
            // The stub stores the field on a single placeholder character; DevExpress instead puts
            // the field's code text into the document between field marks.
            var range = document.InsertText(start, "\uFFFC");
            document.Chars[range.Start.Pos].Field = field;
            return field;
        }

        public void Update()
        {
            foreach (var c in document.Chars.Where(c => c.Field != null).ToList()) c.Field.Update();
        }
    }
}
