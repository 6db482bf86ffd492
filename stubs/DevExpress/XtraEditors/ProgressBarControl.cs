// Stand-in for DevExpress (not served): progress bar on WinForms' ProgressBar.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBar
    {
        public RepositoryItemProgressBar Properties { get; }

        public ProgressBarControl() { Properties = new RepositoryItemProgressBar(this); }

        public new void PerformStep() => base.PerformStep();
    }
}
