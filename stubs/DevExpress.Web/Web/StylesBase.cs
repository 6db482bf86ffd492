// Stand-in for DevExpress (not served): the style set a control's settings create (DevExpress.DashboardWeb.Mvc creates none).
namespace DevExpress.Web {
	public class StylesBase {
	}
}
