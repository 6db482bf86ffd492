// Stand-in for DevExpress (not served): keeps the data source definitions (XML) it is given, by id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DevExpress.DashboardWeb {
	public class DataSourceStorage {
		readonly SortedDictionary<string, XDocument> dataSources = new SortedDictionary<string, XDocument>(StringComparer.Ordinal);
		public KeyValuePair<string, XDocument>[] GetDataSources() {
			lock(dataSources)
				return dataSources.Select(pair => new KeyValuePair<string, XDocument>(pair.Key, new XDocument(pair.Value))).ToArray();
		}
		public void SaveDataSource(string dataSourceId, XDocument dataSource) {
			lock(dataSources)
				dataSources[dataSourceId] = new XDocument(dataSource);
		}
	}
}
