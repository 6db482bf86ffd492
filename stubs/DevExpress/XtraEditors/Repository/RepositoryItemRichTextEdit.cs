// Stand-in for DevExpress (not served): the settings of a RichTextEdit: the format its value is
// kept in. In a grid column it shows the value's text without its markup.
using System.Net;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemRichTextEdit : RepositoryItem
    {
        public RepositoryItemRichTextEdit() { AutoHeight = false; }

        public XtraRichEdit.DocumentFormat DocumentFormat { get; set; } = XtraRichEdit.DocumentFormat.Rtf;
        public string NullText { get; set; } = "";

        protected override string FormatValue(object editValue)
        {
            var text = editValue as string;
            if (string.IsNullOrEmpty(text)) return NullText;
            if (DocumentFormat == XtraRichEdit.DocumentFormat.Html)
                return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, @"<br\s*/?>|</p>|</div>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "")).Trim();
            if (DocumentFormat == XtraRichEdit.DocumentFormat.Rtf && text.StartsWith(@"{\rtf"))
                using (var box = new System.Windows.Forms.RichTextBox { Rtf = text }) return box.Text;
            return text;
        }
    }
}
