// Stand-in for DevExpress (not served): a rich-text document editor, here a WinForms RichTextBox.
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : RichTextBox
    {
    }
}
