// Stand-in for ReportViewer's LocalReport (not served; a renderer): keeps the report definition path and the data sources.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        public string ReportPath { get; set; }

        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
    }
}
