// Stand-in for DevExpress (not served): what the dashboard controller is served from.
namespace DevExpress.DashboardWeb.Native {
	public interface IDashboardServiceProvider {
		DashboardStorage DashboardStorage { get; }
		DataSourceStorage DataSourceStorage { get; }
		object DataServer { get; }
		object ColoringServer { get; }
		object DataConnectionParametersService { get; }
		object DBSchemaProvider { get; }
		object WizardCustomizationService { get; }
	}
}
