// Stand-in for DevExpress (not served): the dashboard viewer control of the MVC extension. Its
// browser client (the renderer) is not rebuilt.
using DevExpress.Web;

namespace DevExpress.DashboardWeb.Mvc {
	public class MVCxDashboardViewer : ASPxWebControl {
		/// <summary>
		/// The registrator passes false; no caller reads the flag.
		/// </summary>
		public MVCxDashboardViewer(bool designMode) {
		}
		/// <summary>
		/// "light" or "dark", as the registrator sets it from the theme.
		/// </summary>
		public string ColorScheme { get; set; } = "light";
	}
}
