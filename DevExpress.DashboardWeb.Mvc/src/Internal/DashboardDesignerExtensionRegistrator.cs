/*
 * Tells the MVC extension infrastructure that the designer extension uses
 * DashboardDesignerSettings and one MVCxDashboardDesigner control instance.
 */
namespace DevExpress.DashboardWeb.Mvc.Internal {
	using System;
	using DevExpress.Web;
	using DevExpress.Web.Mvc.Internal;
	public class DashboardDesignerExtensionRegistrator : ExtensionRegistrator {
		public override Type ExtensionClass { get { return typeof(DashboardDesignerExtension); } }
		public override Type SettingsClass { get { return typeof(DashboardDesignerSettings); } }
		protected override ASPxWebControl[] GetControls() {
			return new ASPxWebControl[] {
				new MVCxDashboardDesigner()
			};
		}
	}
}
