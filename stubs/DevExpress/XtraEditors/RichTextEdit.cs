// Stand-in for DevExpress (not served): a rich-text editor (a WinForms RichTextBox). The value is
// the text in the format Properties.DocumentFormat names: RTF, plain text, or HTML (shown as its
// text; typing turns the value into plain text).
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;

namespace DevExpress.XtraEditors
{
    public class RichTextEdit : BaseEdit
    {
        private bool showing;

        public RichTextEdit()
        {
            Height = 60;
            Box.TextChanged += (s, e) => { if (!showing) SetEditValue(Properties.DocumentFormat == XtraRichEdit.DocumentFormat.Rtf ? Box.Rtf : Box.Text, false); };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRichTextEdit();
        protected override Control CreateEditor() => new RichTextBox();
        public new RepositoryItemRichTextEdit Properties => (RepositoryItemRichTextEdit)base.Properties;

        private RichTextBox Box => (RichTextBox)Editor;

        protected override void ShowValue()
        {
            if (Box == null) return;
            showing = true;
            try
            {
                var text = EditValue as string ?? "";
                if (Properties.DocumentFormat == XtraRichEdit.DocumentFormat.Rtf && text.StartsWith(@"{\rtf")) Box.Rtf = text;
                else Box.Text = Properties.DocumentFormat == XtraRichEdit.DocumentFormat.Html ? Properties.GetDisplayText(text) : text;
                Box.ReadOnly = ReadOnly;
            }
            finally { showing = false; }
        }
    }
}
