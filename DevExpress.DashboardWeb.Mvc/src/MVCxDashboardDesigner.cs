/*
 * Designer control for MVC pages. It builds its action URLs through the application's route table,
 * using ControllerName to pick the controller.
 */
namespace DevExpress.DashboardWeb.Mvc {
	using System.Collections;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.Mvc;
	using System.Web.Routing;
	using DevExpress.Web;
	using DevExpress.Web.Mvc;
	public class MVCxDashboardDesigner : ASPxDashboardDesigner {
		public static string GetUrl(string routeName, object routeValues) {
			string result = string.Empty;
			// Returns an empty string when there is no current HTTP context or no registered
			// routes. It also returns an empty string when RouteUrl throws, since that exception
			// is swallowed.
			if(HttpContext.Current != null && RouteTable.Routes.Count != 0) {
				RequestContext context = null;
				if(HttpContext.Current.Handler is MvcHandler) {
					context = ((MvcHandler)HttpContext.Current.Handler).RequestContext;
				}
				else {
					HttpContextWrapper wrapper = new HttpContextWrapper(HttpContext.Current);
					context = new RequestContext(wrapper, new RouteData());
				}
				UrlHelper helper = new UrlHelper(context, RouteTable.Routes);
				try {
					result = helper.RouteUrl(routeName, CreateRouteValueDictionary(routeValues));
				} catch {
				}
			}
			return result;
		}
		static RouteValueDictionary CreateRouteValueDictionary(object routeValues) {
			RouteValueDictionary result = null;
			if(routeValues is IDictionary<string, object>) {
				result = new RouteValueDictionary((IDictionary<string, object>)routeValues);
			}
			else {
				result = new RouteValueDictionary(routeValues);
			}
			return result;
		}
		/// <summary>
		/// Runs once before the type is first used, so the persistence cache is set up before any
		/// designer exists.
		/// </summary>
		static MVCxDashboardDesigner() {
			DevExpress.DashboardCommon.Native.ExtractCacheOptionsInitializer.InitializePersistenceCache();
		}
		public string ControllerName { get; set; }
		/// <summary>
		/// With a null route name, the first matching route wins. For example, ControllerName
		/// "Dashboard" and action "DashboardAction" under a {controller}/{action} route give
		/// "/Dashboard/DashboardAction".
		/// </summary>
		protected override string GetUrl(string actionName) {
			return GetUrl(null, new { controller = ControllerName, action = actionName });
		}
		public MVCxDashboardDesigner()
			: base() {
			ControllerName = DashboardController.DefaultControllerName;
		}
	}
}
