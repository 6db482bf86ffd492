// Stand-in for DevExpress (not served): the dashboard designer control and what it is set up with.
// Its browser client (the renderer) is not rebuilt.
using System.Web.UI.WebControls;
using DevExpress.Web;

namespace DevExpress.DashboardWeb {
	public abstract class ASPxDashboardDesigner : ASPxWebControl {
		public static readonly Unit DefaultWidth = Unit.Percentage(100);
		public static readonly Unit DefaultHeight = Unit.Pixel(800);
		public string DashboardId { get; set; }
		public WorkingMode WorkingMode { get; set; }
		public string DashboardState { get; set; }
		public bool IncludeDashboardIdToUrl { get; set; }
		public bool IncludeDashboardStateToUrl { get; set; }
		public bool AllowCreateNewDashboard { get; set; }
		public bool AllowOpenDashboard { get; set; }
		public bool AllowExportDashboard { get; set; }
		public bool AllowExportDashboardItems { get; set; }
		public bool EnableCustomSql { get; set; }
		public DashboardExportOptions ExportOptions { get; } = new DashboardExportOptions();
		public DashboardDesignerClientSideEvents ClientSideEvents { get; } = new DashboardDesignerClientSideEvents();
		/// <summary>
		/// The address the browser client calls for an action of the dashboard service.
		/// </summary>
		protected abstract string GetUrl(string actionName);
	}
}
