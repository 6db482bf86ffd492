// Stand-in for DevExpress (not served): the base of the web controls that DevExpress.DashboardWeb.Mvc's extensions create.
using System.Web.UI.WebControls;

namespace DevExpress.Web {
	public abstract class ASPxWebControl : WebControl {
	}
}
