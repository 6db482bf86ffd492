/*
 * Decides which license the viewer and designer extensions report. Missing user data, or a current
 * non-trial license for the web dashboard viewer product, gives a bypassed license. Anything else
 * gives a standalone license that carries the expired flag and the product kind.
 */
namespace DevExpress.DashboardWeb.Mvc {
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DevExpress.Web;
	public class DashboardViewerExtensionLicenseProvider : DevExpress.Utils.About.DXLicenseProvider {
		protected override Utils.About.ProductKind Kind { get { return Utils.About.ProductKind.WEB_DASHBOARD_VIEWER; } }
		public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			DevExpress.Internal.UserData ud = DevExpress.Utils.About.Utility.GetInfo();
			if(ud == null)
				return new DevExpress.Utils.About.DXLicense(DevExpress.Utils.About.DXLicenseType.Bypassed);
			if(!ud.IsTrial && !ud.IsExpired && ud.IsLicensed(Kind))
				return new DevExpress.Utils.About.DXLicense(DevExpress.Utils.About.DXLicenseType.Bypassed);
			else
				return new DevExpress.Utils.About.DXLicense(DevExpress.Utils.About.DXLicenseType.Standalone, ud.IsExpired, Kind);
		}
	}
}
