// Stand-in for DevExpress (not served): the document's paragraph styles by name ("Normal").
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class ParagraphStyleCollection
    {
        private readonly List<ParagraphStyle> styles = new List<ParagraphStyle> { new ParagraphStyle("Normal") };

        public ParagraphStyle this[string name] => styles.FirstOrDefault(s => s.Name == name);
    }
}
