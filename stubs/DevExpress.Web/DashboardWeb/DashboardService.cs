// Stand-in for DevExpress (not served): the dashboard service of the site, holding the dashboards and
// data sources the site gives it.
using DevExpress.DashboardWeb.Native;

namespace DevExpress.DashboardWeb {
	public class DashboardService : IDashboardServiceProvider {
		public static DashboardService Instance { get; } = new DashboardService();
		public DashboardStorage DashboardStorage { get; } = new DashboardStorage();
		public DataSourceStorage DataSourceStorage { get; } = new DataSourceStorage();
		// The data engine, item colouring, connections, database schema and wizard services are an
		// engine that is not rebuilt: none is given, and the adapters that would use them refuse.
		public object DataServer { get { return null; } }
		public object ColoringServer { get { return null; } }
		public object DataConnectionParametersService { get { return null; } }
		public object DBSchemaProvider { get { return null; } }
		public object WizardCustomizationService { get { return null; } }
	}
}
