// Stand-in for DevExpress (not served): the settings of a MemoEdit (several lines, scroll bars).
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public RepositoryItemMemoEdit() { AutoHeight = false; }

        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
        public bool AcceptsReturn { get; set; } = true;
    }
}
