// Stand-in for DevExpress (not served): the dashboard viewer MVC extension.
using DevExpress.Web;
using DevExpress.Web.Mvc;

namespace DevExpress.DashboardWeb.Mvc {
	public class DashboardViewerExtension : ExtensionBase {
		public DashboardViewerExtension(DashboardViewerSettings settings) : base(settings) { }
		protected override ASPxWebControl CreateControl() {
			return new MVCxDashboardViewer(false);
		}
	}
}
