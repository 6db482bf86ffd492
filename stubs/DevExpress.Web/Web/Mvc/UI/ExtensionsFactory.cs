// Stand-in for DevExpress (not served): what views extend with the DevExpress helpers
// (DevExpress.DashboardWeb.Mvc adds DashboardDesigner and DashboardViewer to it).
namespace DevExpress.Web.Mvc.UI {
	public class ExtensionsFactory {
	}
}
