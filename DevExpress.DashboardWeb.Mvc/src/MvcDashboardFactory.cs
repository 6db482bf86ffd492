/*
 * Adds DashboardDesigner and DashboardViewer methods to the MVC ExtensionsFactory and defines the
 * designer extension they return. Each method either takes a ready settings object, or creates
 * default settings, passes them to the caller's callback and wraps them in a new extension. The
 * designer extension creates an MVCxDashboardDesigner. After the base assigns its own properties,
 * it copies every designer setting onto that control.
 */
namespace DevExpress.DashboardWeb.Mvc {
	using System;
	using System.ComponentModel;
	using System.Web.Mvc;
	using System.Web.UI;
	using DevExpress.Web;
	using DevExpress.Web.Mvc;
	using DevExpress.Web.Mvc.UI;
	public static class MvcDashboardFactory {
		public static DashboardDesignerExtension DashboardDesigner(this ExtensionsFactory factory, DashboardDesignerSettings settings) {
			return new DashboardDesignerExtension(settings);
		}
		public static DashboardDesignerExtension DashboardDesigner(this ExtensionsFactory factory, Action<DashboardDesignerSettings> method) {
			var settings = new DashboardDesignerSettings();
			// The callback sees the constructor defaults and changes only what it sets. A null
			// method throws here.
			method(settings);
			return new DashboardDesignerExtension(settings);
		}
		public static DashboardViewerExtension DashboardViewer(this ExtensionsFactory factory, DashboardViewerSettings settings) {
			return new DashboardViewerExtension(settings);
		}
		public static DashboardViewerExtension DashboardViewer(this ExtensionsFactory factory, Action<DashboardViewerSettings> method) {
			var settings = new DashboardViewerSettings();
			method(settings);
			return new DashboardViewerExtension(settings);
		}
	}
	/// <summary>
	/// Licensed through the viewer license provider, so the designer is checked against the web
	/// dashboard viewer product kind.
	/// </summary>
	[LicenseProvider(typeof(DashboardViewerExtensionLicenseProvider))]
	public class DashboardDesignerExtension : ExtensionBase {
		public DashboardDesignerExtension(DashboardDesignerSettings settings) : base(settings) { }
		public DashboardDesignerExtension(DashboardDesignerSettings settings, ViewContext viewContext) : base(settings, viewContext) { }
		/// <summary>
		/// These casts hold because CreateControl and the constructors supply exactly these types.
		/// </summary>
		protected internal new MVCxDashboardDesigner Control { get { return (MVCxDashboardDesigner)base.Control; } }
		protected internal new DashboardDesignerSettings Settings { get { return (DashboardDesignerSettings)base.Settings; } }
		protected override void AssignInitialProperties() {
			base.AssignInitialProperties();
			Control.DashboardId = Settings.DashboardId;
			Control.WorkingMode = Settings.WorkingMode;
			Control.DashboardState = Settings.DashboardState;
			Control.IncludeDashboardIdToUrl = Settings.IncludeDashboardIdToUrl;
			Control.IncludeDashboardStateToUrl = Settings.IncludeDashboardStateToUrl;
			Control.AllowCreateNewDashboard = Settings.AllowCreateNewDashboard;
			Control.AllowOpenDashboard = Settings.AllowOpenDashboard;
			Control.ControllerName = Settings.ControllerName;
			Control.AllowExportDashboard = Settings.AllowExportDashboard;
			Control.AllowExportDashboardItems = Settings.AllowExportDashboardItems;
			Control.EnableCustomSql = Settings.EnableCustomSql;
			// ExportOptions and ClientSideEvents are copied into the control's existing objects
			// with Assign rather than replaced.
			Control.ExportOptions.Assign(Settings.ExportOptions);
			Control.ClientSideEvents.Assign(Settings.ClientSideEvents);
		}
		protected override ASPxWebControl CreateControl() {
			return new MVCxDashboardDesigner();
		}
	}
}
