// Stand-in for DevExpress (not served): the settings an MVC extension is built from.
using System.Web.UI.WebControls;

namespace DevExpress.Web.Mvc.UI {
	/// <summary>
	/// Theming and size for an extension's control; client-side events are created on first read.
	/// </summary>
	public abstract class SettingsBase {
		ClientSideEventsBase clientSideEvents;
		public bool EnableTheming { get; set; } = true;
		public string SkinID { get; set; } = string.Empty;
		public string Theme { get; set; } = string.Empty;
		public Unit Width { get; set; }
		public Unit Height { get; set; }
		protected ClientSideEventsBase ClientSideEventsInternal {
			get { return clientSideEvents ?? (clientSideEvents = CreateClientSideEvents()); }
		}
		protected virtual ImagesBase CreateImages() {
			return new ImagesBase();
		}
		protected virtual StylesBase CreateStyles() {
			return new StylesBase();
		}
		protected virtual ClientSideEventsBase CreateClientSideEvents() {
			return new ClientSideEventsBase();
		}
	}
}
