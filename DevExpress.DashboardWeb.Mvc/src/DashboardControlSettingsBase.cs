/*
 * Base for the dashboard extension settings. It hides the inherited theming members from the
 * property grid and IntelliSense but still forwards them to the base. It creates no images or
 * styles objects.
 */
namespace DevExpress.DashboardWeb.Mvc {
	using System;
	using System.ComponentModel;
	using DevExpress.Web;
	using DevExpress.Web.Mvc.UI;
	public abstract class DashboardControlSettingsBase : SettingsBase {
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), ToolboxItem(false)]
		public new bool EnableTheming {
			get { return base.EnableTheming; }
			set { base.EnableTheming = value; }
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), ToolboxItem(false)]
		public virtual new String SkinID {
			get { return base.SkinID; }
			set { base.SkinID = value; }
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), ToolboxItem(false)]
		public new String Theme {
			get { return base.Theme; }
			set { base.Theme = value; }
		}
		protected override ImagesBase CreateImages() {
			return null;
		}
		protected override StylesBase CreateStyles() {
			return null;
		}
	}
}
