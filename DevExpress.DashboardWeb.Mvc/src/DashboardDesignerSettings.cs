/*
 * Holds the designer options a view sets, with defaults filled in by the constructor.
 * DashboardDesignerExtension.AssignInitialProperties later copies each of them onto the
 * MVCxDashboardDesigner control.
 */
namespace DevExpress.DashboardWeb.Mvc {
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DevExpress.Web;
	public class DashboardDesignerSettings : DashboardControlSettingsBase {
		public string DashboardId { get; set; }
		public WorkingMode WorkingMode { get; set; }
		public string DashboardState { get; set; }
		public bool IncludeDashboardIdToUrl { get; set; }
		public bool IncludeDashboardStateToUrl { get; set; }
		public bool AllowCreateNewDashboard { get; set; }
		public bool AllowOpenDashboard { get; set; }
		public string ClientInstanceName { get; set; }
		public string ControllerName { get; set; }
		public bool AllowExportDashboard { get; set; }
		public bool AllowExportDashboardItems { get; set; }
		public DashboardExportOptions ExportOptions { get; set; }
		/// <summary>
		/// Internal, so views cannot switch it on. It still reaches the control through
		/// AssignInitialProperties.
		/// </summary>
		internal bool EnableCustomSql { get; set; }
		public DashboardDesignerClientSideEvents ClientSideEvents {
			// The cast holds because CreateClientSideEvents below creates the object behind
			// ClientSideEventsInternal.
			get { return (DashboardDesignerClientSideEvents)ClientSideEventsInternal; }
		}
		public DashboardDesignerSettings()
			: base() {
			DashboardId = string.Empty;
			WorkingMode = WorkingMode.Designer;
			DashboardState = string.Empty;
			IncludeDashboardIdToUrl = false;
			IncludeDashboardStateToUrl = false;
			AllowCreateNewDashboard = true;
			AllowOpenDashboard = true;
			Width = ASPxDashboardDesigner.DefaultWidth;
			Height = ASPxDashboardDesigner.DefaultHeight;
			AllowExportDashboard = true;
			AllowExportDashboardItems = false;
			ExportOptions = new DashboardExportOptions();
			// Designer requests go to the controller named here, "Dashboard" by default. A
			// DashboardController subclass registered under another name needs this value changed
			// to match.
			ControllerName = DashboardController.DefaultControllerName;
			EnableCustomSql = false;
		}
		protected override ClientSideEventsBase CreateClientSideEvents() {
			return new DashboardDesignerClientSideEvents();
		}
	}
}
