// Stand-in for ReportViewer's WinForms control (not served; a plain stand-in, it is a renderer):
// RefreshReport shows one grid of rows per data source (no report layout); the report path is kept in LocalReport.
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };

        public ReportViewer()
        {
            Controls.Add(tabs);
        }

        public LocalReport LocalReport { get; } = new LocalReport();

        public DisplayMode DisplayMode { get; private set; }

        public int ZoomPercent { get; set; } = 100;

        public ZoomMode ZoomMode { get; set; }

        public void SetDisplayMode(DisplayMode mode)
        {
            DisplayMode = mode;
        }

        public void RefreshReport()
        {
            tabs.TabPages.Clear();
            foreach (var source in LocalReport.DataSources)
            {
                var page = new TabPage(source.Name);
                page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = source.Value });
                tabs.TabPages.Add(page);
            }
        }
    }
}
