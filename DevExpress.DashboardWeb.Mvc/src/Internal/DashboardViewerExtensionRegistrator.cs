/*
 * Registers the viewer extension and reduces ASP.NET themes to two viewer color schemes.
 */
namespace DevExpress.DashboardWeb.Mvc.Internal {
	using System;
	using DevExpress.Web;
	using DevExpress.Web.Mvc.Internal;
	public class DashboardViewerExtensionRegistrator : ExtensionRegistrator {
		static string GetColorScheme(string theme) {
			// Only the theme name "dark", in any letter case, yields "dark". Null, empty or any
			// other theme yields "light".
			if(string.IsNullOrEmpty(theme) || theme.ToLower() != "dark")
				return "light";
			else
				return "dark";
		}
		public override Type ExtensionClass { get { return typeof(DashboardViewerExtension); } }
		public override Type SettingsClass { get { return typeof(DashboardViewerSettings); } }
		protected override ASPxWebControl[] GetControls() {
			return new ASPxWebControl[] {
				new MVCxDashboardViewer(false)
			};
		}
		/// <summary>
		/// Does not call the base or recurse into child controls. It only sets the color scheme on
		/// a viewer and ignores skinID.
		/// </summary>
		protected override void ApplyThemeRecurcive(System.Web.UI.Control control, string theme, string skinID, bool isThemeSpecified) {
			MVCxDashboardViewer dashboardViewer = control as MVCxDashboardViewer;
			if(dashboardViewer != null)
				dashboardViewer.ColorScheme = GetColorScheme(theme);
		}
		/// <summary>
		/// Keying the control set by color scheme means every theme other than dark shares one
		/// "light" set.
		/// </summary>
		protected override string GetControlsSetKey(string theme, string skinID) {
			return GetColorScheme(theme);
		}
	}
}
