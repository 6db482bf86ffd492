// Stand-in for DevExpress (not served): lists the data sources held, in JSON. A data source's name is
// the Name attribute of its root element, or else its id.
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace DevExpress.DashboardWeb.Native {
	public class DataSourceStorageAdapter {
		readonly DataSourceStorage storage;
		public DataSourceStorageAdapter(DataSourceStorage storage) {
			this.storage = storage;
		}
		public string GetDataSources() {
			var dataSources = storage.GetDataSources().Select(pair => new Dictionary<string, object> {
				{ "id", pair.Key }, { "name", (string)pair.Value.Root.Attribute("Name") ?? pair.Key }
			});
			return new JavaScriptSerializer().Serialize(dataSources.ToArray());
		}
	}
}
