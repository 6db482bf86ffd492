// Stand-in for DevExpress (not served): the data requests of dashboard items (item data, field lists,
// filters, export). The data engine and the export renderer behind them are not rebuilt, so every
// request is refused with NotSupportedException.
using System;
using System.Collections.Generic;

namespace DevExpress.DashboardWeb.Native {
	public class DashboardDataServiceAdapter {
		const string Refusal = "The dashboard data engine is not part of this stand-in.";
		public DashboardDataServiceAdapter(DashboardStorage storage, object dataServer, object coloringServer) {
		}
		public string GetItemData(string dashboardId, string itemId, Dictionary<string, string> parameters) {
			throw new NotSupportedException(Refusal);
		}
		public string GetItemData(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetFieldList(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetParameterValues(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetDimensionUniqueValues(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetDimensionFilterItems(string request) {
			throw new NotSupportedException(Refusal);
		}
		public string GetDimensionFilterString(string request) {
			throw new NotSupportedException(Refusal);
		}
		public ExportResponseInfo GetExportData(string request) {
			throw new NotSupportedException(Refusal);
		}
	}
}
