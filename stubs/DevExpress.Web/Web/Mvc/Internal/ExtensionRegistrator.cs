// Stand-in for DevExpress (not served): tells which extension and settings classes go together and
// which controls stand for them when themes are applied.
using System;
using System.Web.UI;

namespace DevExpress.Web.Mvc.Internal {
	public abstract class ExtensionRegistrator {
		public abstract Type ExtensionClass { get; }
		public abstract Type SettingsClass { get; }
		protected abstract ASPxWebControl[] GetControls();
		protected virtual void ApplyThemeRecurcive(Control control, string theme, string skinID, bool isThemeSpecified) {
			if(isThemeSpecified)
				control.SkinID = skinID;
			foreach(Control child in control.Controls)
				ApplyThemeRecurcive(child, theme, skinID, isThemeSpecified);
		}
		protected virtual string GetControlsSetKey(string theme, string skinID) {
			return theme + "/" + skinID;
		}
	}
}
