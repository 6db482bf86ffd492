// Stand-in for ReportViewer's ZoomMode (not served; a renderer).
namespace Microsoft.Reporting.WinForms
{
    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }
}
