/*
 * Serves the HTTP endpoints that the web dashboard client calls. Each action reads query values or
 * the raw request body and passes them to one of four adapters built from
 * DashboardService.Instance. It returns the adapter's string as JSON, except export, which streams
 * a file. GET and POST variants share one action name and are told apart by the verb attributes.
 * Any unhandled exception becomes a JSON error body, with a status code chosen by
 * DashboardExceptionHelper.
 */
namespace DevExpress.DashboardWeb.Mvc {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Web;
	using System.Web.Mvc;
	using System.Web.Routing;
	using DevExpress.DashboardWeb.Native;
	using DevExpress.Web.Mvc.Internal;
	public class DashboardController : AsyncController {
		public static string DashboardStorageRouteName = "DX_DashboardStorageRouteName";
		public static string DashboardStorageInstanceRouteName = "DX_DashboardStorageInstanceRouteName";
		public static string DataSourceStorageRouteName = "DX_DataSourceStorageRouteName";
		public static string DataServerRouteName = "DX_DataServerRouteName";
		/// <summary>
		/// Default controller segment used by DashboardDesignerSettings and MVCxDashboardDesigner
		/// when they build action URLs. It matches this class by the MVC naming convention, where
		/// "Dashboard" resolves to DashboardController.
		/// </summary>
		internal static string DefaultControllerName = "Dashboard";
		static IDashboardServiceProvider ServiceProvider { get { return DashboardService.Instance; } }
		protected override void OnException(ExceptionContext filterContext) {
			base.OnException(filterContext);
			// Another filter or the base handler already dealt with the exception, so the response
			// is left as it is.
			if(filterContext.ExceptionHandled) {
				return;
			}
			Exception exception = filterContext.Exception;
			if(exception != null) {
				// Clearing first drops any partial output, so the body holds only the error JSON.
				// TrySkipIisCustomErrors keeps IIS from swapping in its own error page for the
				// non-success status.
				filterContext.HttpContext.Response.Clear();
				filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
				filterContext.HttpContext.Response.StatusCode = DashboardExceptionHelper.GetHttpStatusCode(exception);
				filterContext.Result = GetResult(DashboardExceptionHelper.GetJson(exception));
				filterContext.ExceptionHandled = true;
			}
		}
		readonly DashboardStorageAdapter dashboardRepositoryAdapter;
		readonly DashboardDataServiceAdapter dataServiceAdapter;
		readonly DataSourceStorageAdapter dataSourceRepositoryAdapter;
		readonly DataSourceWizardAdapter dataSourceWizardAdapter;
		public DashboardController() : base() {
			dashboardRepositoryAdapter = new DashboardStorageAdapter(ServiceProvider.DashboardStorage, ResolveUrl);
			dataServiceAdapter = new DashboardDataServiceAdapter(ServiceProvider.DashboardStorage, ServiceProvider.DataServer, ServiceProvider.ColoringServer);
			dataSourceRepositoryAdapter = new DataSourceStorageAdapter(ServiceProvider.DataSourceStorage);
			dataSourceWizardAdapter = new DataSourceWizardAdapter(ServiceProvider.DataConnectionParametersService, ServiceProvider.DBSchemaProvider, ServiceProvider.WizardCustomizationService);
		}
		/// <summary>
		/// Passed to the storage adapter as a callback for building absolute URLs back into this
		/// same controller. The routeName argument becomes the action value, not a route name. Add
		/// throws if routeValues already holds a "controller" or "action" key.
		/// </summary>
		string ResolveUrl(string routeName, IDictionary<string, object> routeValues) {
			var route = routeValues != null ? new RouteValueDictionary(routeValues) : new RouteValueDictionary();
			route.Add("controller", RouteData.Values["controller"]);
			route.Add("action", routeName);
			return Url.RouteUrl(null, route, Request.Url.Scheme, Request.Url.Host);
		}
		[HttpGet, ActionName("GetDashboardsAction")]
		public ContentResult GetDashboards() {
			return GetResult(dashboardRepositoryAdapter.GetDashboards());
		}
		[HttpPost, ActionName("GetDashboardsAction")]
		public ContentResult CreateNewDashboard() {
			return GetResult(dashboardRepositoryAdapter.CreateNewDashboard(GetRequestBody()));
		}
		[HttpGet, ActionName("DashboardAction")]
		public ContentResult GetDashboard(string dashboardId) {
			return GetResult(dashboardRepositoryAdapter.LoadDashboard(dashboardId));
		}
		[HttpPost, ActionName("DashboardAction")]
		public ContentResult SaveDashboard(string dashboardId) {
			return GetResult(dashboardRepositoryAdapter.SaveDashboard(dashboardId, GetRequestBody()));
		}
		[HttpGet, ActionName("GetDataSourcesAction")]
		public ContentResult GetDataSources() {
			return GetResult(dataSourceRepositoryAdapter.GetDataSources());
		}
		[HttpGet, ActionName("DashboardItemGetAction")]
		public ContentResult GetItemModel(string dashboardId, string itemId) {
			// Every query key other than the three routing keys is forwarded as a parameter. For
			// example, ?dashboardId=d1&itemId=i1&p=5 passes only {p: "5"}, and a key given twice
			// arrives as one comma-joined value.
			var notFilteredParameters = Request.QueryString.AllKeys
				.Where(key => key != "dashboardId" && key != "itemId" && key != "action")
				.ToDictionary(key => key, value => Request.QueryString[value]);
			return GetResult(dataServiceAdapter.GetItemData(dashboardId, itemId, notFilteredParameters));
		}
		[HttpPost, ActionName("FieldListAction")]
		public ContentResult GetFieldList() {
			return GetResult(dataServiceAdapter.GetFieldList(GetRequestBody()));
		}
		[HttpPost, ActionName("ParameterValuesAction")]
		public ContentResult GetParameterValues() {
			return GetResult(dataServiceAdapter.GetParameterValues(GetRequestBody()));
		}
		[HttpPost, ActionName("DimensionUniqueValuesAction")]
		public ContentResult GetDimensionUniqueValues() {
			return GetResult(dataServiceAdapter.GetDimensionUniqueValues(GetRequestBody()));
		}
		[HttpPost, ActionName("DimensionFilterItemsAction")]
		public ContentResult GetDimensionFilterItems() {
			return GetResult(dataServiceAdapter.GetDimensionFilterItems(GetRequestBody()));
		}
		[HttpPost, ActionName("DimensionFilterStringAction")]
		public ContentResult GetDimensionFilterString() {
			return GetResult(dataServiceAdapter.GetDimensionFilterString(GetRequestBody()));
		}
		[HttpPost, ActionName("DashboardItemPostAction")]
		public ContentResult PostItemModel() {
			return GetResult(dataServiceAdapter.GetItemData(GetRequestBody()));
		}
		[HttpPost, ActionName("GetDBSchemaAction")]
		public ContentResult GetDBSchema() {
			return GetResult(dataSourceWizardAdapter.GetDBSchema(GetRequestBody()));
		}
		[HttpPost, ActionName("GetSelectStatementAction")]
		public ContentResult GetSelectStatement() {
			return GetResult(dataSourceWizardAdapter.GetSelectStatement(GetRequestBody()));
		}
		[HttpPost, ActionName("GetDataPreviewAction")]
		public ContentResult GetDataPreview() {
			return GetResult(dataSourceWizardAdapter.GetDataPreview(GetRequestBody()));
		}
		[HttpPost, ActionName("PerformExportAction")]
		public FileResult PerformExport() {
			// If the dx-db-export form field is missing, UnescapeDataString throws, and
			// OnException reports it as a JSON error.
			var exportData = Uri.UnescapeDataString(Request.Form["dx-db-export"]);
			var responseInfo = dataServiceAdapter.GetExportData(exportData);
			var result = new FileStreamResult(responseInfo.Stream, responseInfo.ContentType);
			// The result is passed by reference, so the helper may replace it before it is
			// returned.
			Web.Mvc.Internal.ExportUtils.PrepareDownloadResult(null, responseInfo.FileName, true, responseInfo.FileFormat, ref result);
			return result;
		}
		ContentResult GetResult(string result) {
			return Content(result, "application/json");
		}
		string GetRequestBody() {
			string requestBody = "";
			Stream req = Request.InputStream;
			// Rewinds because earlier reads in the request pipeline can leave the position at the
			// end, and ReadToEnd would then return an empty string.
			req.Position = 0;
			// Disposing the reader also closes Request.InputStream, so the body can be read this
			// way only once per request. Each action above calls this at most once.
			using(StreamReader sr = new StreamReader(req)) {
				requestBody = sr.ReadToEnd();
			}
			return requestBody;
		}
	}
}
