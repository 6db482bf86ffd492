/*
 * Checks that MapDashboardRoute, although called after the site's own catch-all route, puts its
 * four routes ahead of it. Each of the four must go to the Dashboard controller in the
 * DevExpress.DashboardWeb.Mvc namespace, and to an action name that the controller declares
 * through ActionNameAttribute.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using Xunit;

namespace DevExpress.DashboardWeb.Mvc.Tests {
	public class RouteTests {
		[Fact]
		public void MapDashboardRoutePutsItsRoutesAheadOfTheSitesOwnOnActionsTheControllerHas() {
			var routes = new RouteCollection();
			routes.MapRoute("site", "{controller}/{action}");
			// The dashboard routes are expected at indexes 0 to 3. If they came after
			// "{controller}/{action}", that route would take a URL such as
			// dashboardDesigner/dataSources first.
			routes.MapDashboardRoute("dashboardDesigner");

			var dashboardRoutes = routes.Take(4).Cast<Route>().ToArray();
			Assert.Equal(new[] { "dashboardDesigner/dashboards", "dashboardDesigner/dashboards/{dashboardId}", "dashboardDesigner/dataSources", "dashboardDesigner/data/{action}/{dashboardId}/{itemId}" },
				dashboardRoutes.Select(route => route.Url));
			Assert.Equal("{controller}/{action}", ((Route)routes[4]).Url);
			// Only names given by ActionNameAttribute count here, so a route whose action is
			// reached by its method name alone fails the Contains check.
			var actionNames = typeof(DashboardController).GetMethods()
				.SelectMany(method => method.GetCustomAttributes(typeof(ActionNameAttribute), false).Cast<ActionNameAttribute>())
				.Select(attribute => attribute.Name).ToArray();
			foreach(Route route in dashboardRoutes) {
				Assert.Equal("Dashboard", route.Defaults["controller"]);
				Assert.Contains((string)route.Defaults["action"], actionNames);
				Assert.Equal(new[] { "DevExpress.DashboardWeb.Mvc" }, route.DataTokens["namespaces"]);
			}
		}
	}
}
