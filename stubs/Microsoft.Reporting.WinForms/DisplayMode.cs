// Stand-in for ReportViewer's DisplayMode (not served; a renderer).
namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }
}
