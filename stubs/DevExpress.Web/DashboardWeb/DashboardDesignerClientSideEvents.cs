// Stand-in for DevExpress (not served): the browser-side event handlers of a dashboard designer.
using DevExpress.Web;

namespace DevExpress.DashboardWeb {
	public class DashboardDesignerClientSideEvents : ClientSideEventsBase {
	}
}
