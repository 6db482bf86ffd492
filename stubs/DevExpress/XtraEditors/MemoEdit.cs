// Stand-in for DevExpress (not served): a text editor of several lines (a multi-line TextBox).
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Height = 96; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        protected override Control CreateEditor() => new TextBox { AutoSize = false, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, WordWrap = true };
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        public string[] Lines { get => Box.Lines; set => EditValue = string.Join("\r\n", value ?? new string[0]); }

        protected internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (Box != null && base.Properties is RepositoryItemMemoEdit p) { Box.ScrollBars = p.ScrollBars; Box.WordWrap = p.WordWrap; Box.AcceptsReturn = p.AcceptsReturn; }
        }
    }
}
