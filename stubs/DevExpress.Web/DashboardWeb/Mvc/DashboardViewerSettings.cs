// Stand-in for DevExpress (not served): the settings a dashboard viewer extension is built from.
using DevExpress.Web.Mvc.UI;

namespace DevExpress.DashboardWeb.Mvc {
	public class DashboardViewerSettings : SettingsBase {
	}
}
