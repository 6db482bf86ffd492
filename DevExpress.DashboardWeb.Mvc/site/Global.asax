<%@ Application Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Web.Routing" %>
<%@ Import Namespace="System.Xml.Linq" %>
<%@ Import Namespace="DevExpress.DashboardWeb" %>
<%@ Import Namespace="DevExpress.DashboardWeb.Mvc" %>
<script runat="server">
// Maps the dashboard routes under /dashboardDesigner/ and gives the dashboard service the dashboards
// and data sources in App_Data (each file's name is its id).
void Application_Start() {
	RouteTable.Routes.MapDashboardRoute("dashboardDesigner");
	foreach(string file in Directory.GetFiles(Server.MapPath("~/App_Data/Dashboards"), "*.xml"))
		DashboardService.Instance.DashboardStorage.SaveDashboard(Path.GetFileNameWithoutExtension(file), XDocument.Load(file));
	foreach(string file in Directory.GetFiles(Server.MapPath("~/App_Data/DataSources"), "*.xml"))
		DashboardService.Instance.DataSourceStorage.SaveDataSource(Path.GetFileNameWithoutExtension(file), XDocument.Load(file));
}
</script>
