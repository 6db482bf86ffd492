// Stand-in for DevExpress (not served): an MVC extension, a web control built from its settings.
using System.Web.Mvc;
using DevExpress.Web.Mvc.UI;

namespace DevExpress.Web.Mvc {
	public abstract class ExtensionBase {
		ASPxWebControl control;
		protected ExtensionBase(SettingsBase settings) : this(settings, null) { }
		protected ExtensionBase(SettingsBase settings, ViewContext viewContext) {
			Settings = settings;
			ViewContext = viewContext;
		}
		protected ViewContext ViewContext { get; }
		protected internal SettingsBase Settings { get; }
		/// <summary>
		/// The control is created on first use and takes its initial properties from the settings.
		/// </summary>
		protected internal ASPxWebControl Control {
			get {
				if(control == null) {
					control = CreateControl();
					AssignInitialProperties();
				}
				return control;
			}
		}
		protected abstract ASPxWebControl CreateControl();
		protected virtual void AssignInitialProperties() {
			control.EnableTheming = Settings.EnableTheming;
			control.SkinID = Settings.SkinID;
			control.Width = Settings.Width;
			control.Height = Settings.Height;
		}
	}
}
