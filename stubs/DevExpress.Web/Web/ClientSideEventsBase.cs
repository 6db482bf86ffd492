// Stand-in for DevExpress (not served): the browser-side event handlers of a control, by event name.
using System.Collections.Generic;

namespace DevExpress.Web {
	public class ClientSideEventsBase {
		public Dictionary<string, string> Handlers { get; } = new Dictionary<string, string>();
		public void Assign(ClientSideEventsBase source) {
			Handlers.Clear();
			foreach(var handler in source.Handlers)
				Handlers[handler.Key] = handler.Value;
		}
	}
}
