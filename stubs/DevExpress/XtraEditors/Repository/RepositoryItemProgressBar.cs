// Stand-in for DevExpress (not served): the settings of a ProgressBarControl, kept on the bar.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar
    {
        private readonly ProgressBar bar;
        internal RepositoryItemProgressBar(ProgressBar bar) { this.bar = bar; }

        public int Minimum { get => bar.Minimum; set => bar.Minimum = value; }
        public int Maximum { get => bar.Maximum; set => bar.Maximum = value; }
        public int Step { get => bar.Step; set => bar.Step = value; }
        public bool PercentView { get; set; }
    }
}
