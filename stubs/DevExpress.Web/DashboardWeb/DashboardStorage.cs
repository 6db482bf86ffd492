// Stand-in for DevExpress (not served): keeps the dashboards (XML) it is given, by id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DevExpress.DashboardWeb {
	public class DashboardStorage {
		readonly SortedDictionary<string, XDocument> dashboards = new SortedDictionary<string, XDocument>(StringComparer.Ordinal);
		public string[] GetDashboardIds() {
			lock(dashboards)
				return dashboards.Keys.ToArray();
		}
		public XDocument LoadDashboard(string dashboardId) {
			lock(dashboards) {
				XDocument dashboard;
				if(dashboardId == null || !dashboards.TryGetValue(dashboardId, out dashboard))
					throw new KeyNotFoundException("There is no dashboard '" + dashboardId + "' in the storage.");
				return new XDocument(dashboard);
			}
		}
		/// <summary>
		/// Adds the dashboard under the id, or replaces the one held there.
		/// </summary>
		public void SaveDashboard(string dashboardId, XDocument dashboard) {
			lock(dashboards)
				dashboards[dashboardId] = new XDocument(dashboard);
		}
		/// <summary>
		/// Adds the dashboard under the first free id "dashboard1", "dashboard2"... and returns it.
		/// </summary>
		public string AddDashboard(XDocument dashboard) {
			lock(dashboards) {
				int number = dashboards.Count + 1;
				while(dashboards.ContainsKey("dashboard" + number))
					number++;
				SaveDashboard("dashboard" + number, dashboard);
				return "dashboard" + number;
			}
		}
	}
}
