/*
 * Form that displays a LocalReport in a ReportViewer. The report passed to the constructor is kept
 * until Load, which resolves its path under the Rdlc folder, copies its data sources, sets a 100%
 * print layout view, maximizes the window and renders.
 */
using static Dalnovio.Common.Utils.GUI;
using System;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace Dalnovio.Feature.Relatorios
{
    public partial class Visualizador : Form
    {
        LocalReport report;

        public Visualizador()
        {
            InitializeComponent();
        }

        public Visualizador(LocalReport report)
        {
            this.report = report;
            InitializeComponent();
        }

        private void Visualizador_Load(object sender, EventArgs e)
        {
            try
            {

                // The report's ReportPath is taken as relative, so "X.rdlc" becomes
                // StartupPath\Rdlc\X.rdlc.
                Viewer.LocalReport.ReportPath = Application.StartupPath + @"\Rdlc\" + this.report.ReportPath;

                foreach (var dataSource in this.report.DataSources)
                {
                    Viewer.LocalReport.DataSources.Add(dataSource);
                }

                this.Viewer.SetDisplayMode(DisplayMode.PrintLayout);
                this.Viewer.ZoomPercent = 100;
                this.Viewer.ZoomMode = ZoomMode.Percent;
                this.WindowState = FormWindowState.Maximized;

                // Runs last so rendering uses the path, data sources and display settings set
                // above.
                this.Viewer.RefreshReport();


            }
            catch (Exception erro)
            {
                throw erro;
            }
            }
    }
}
