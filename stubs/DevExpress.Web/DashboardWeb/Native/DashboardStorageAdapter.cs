// Stand-in for DevExpress (not served): answers the dashboard storage requests in JSON. A dashboard
// travels as its XML; its name is the Text of its Title element, or else its id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace DevExpress.DashboardWeb.Native {
	public class DashboardStorageAdapter {
		readonly DashboardStorage storage;
		readonly Func<string, IDictionary<string, object>, string> resolveUrl;
		public DashboardStorageAdapter(DashboardStorage storage, Func<string, IDictionary<string, object>, string> resolveUrl) {
			this.storage = storage;
			this.resolveUrl = resolveUrl;
		}
		/// <summary>
		/// [{"id", "name", "url"}] for every dashboard held, the url being where it is loaded from.
		/// </summary>
		public string GetDashboards() {
			return Json(storage.GetDashboardIds().Select(id => Entry(id, storage.LoadDashboard(id))).ToArray());
		}
		public string CreateNewDashboard(string dashboardXml) {
			XDocument dashboard = XDocument.Parse(dashboardXml);
			return Json(Entry(storage.AddDashboard(dashboard), dashboard));
		}
		public string LoadDashboard(string dashboardId) {
			XDocument dashboard = storage.LoadDashboard(dashboardId);
			return Json(new Dictionary<string, object> { { "id", dashboardId }, { "name", Name(dashboardId, dashboard) }, { "xml", dashboard.ToString() } });
		}
		public string SaveDashboard(string dashboardId, string dashboardXml) {
			XDocument dashboard = XDocument.Parse(dashboardXml);
			storage.SaveDashboard(dashboardId, dashboard);
			return Json(Entry(dashboardId, dashboard));
		}
		Dictionary<string, object> Entry(string dashboardId, XDocument dashboard) {
			string url = resolveUrl("DashboardAction", new Dictionary<string, object> { { "dashboardId", dashboardId } });
			return new Dictionary<string, object> { { "id", dashboardId }, { "name", Name(dashboardId, dashboard) }, { "url", url } };
		}
		static string Name(string dashboardId, XDocument dashboard) {
			return (string)dashboard.Root.Element("Title")?.Attribute("Text") ?? dashboardId;
		}
		static string Json(object value) {
			return new JavaScriptSerializer().Serialize(value);
		}
	}
}
