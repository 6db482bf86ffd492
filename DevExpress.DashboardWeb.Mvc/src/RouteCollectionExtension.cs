/*
 * Maps dashboard designer URLs (dashboard list, one dashboard, data sources, item data) to a
 * single MVC controller under a URL prefix. The shorter overloads fill in a default prefix,
 * controller name and namespace, then call the full overload, which builds four routes and puts
 * them at the front of the route table so they match before routes already registered.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;

namespace DevExpress.DashboardWeb.Mvc {
    public static class RouteCollectionExtension {
        const string DefaultRoutePrefix = "dashboardDesigner/";
        public static void MapDashboardRoute(this RouteCollection routes) {
            MapDashboardRoute(routes, DefaultRoutePrefix);
        }
        public static void MapDashboardRoute(this RouteCollection routes, string routePrefix) {
            MapDashboardRoute(routes, routePrefix, DashboardController.DefaultControllerName, new[] { "DevExpress.DashboardWeb.Mvc" });
        }
        public static void MapDashboardRoute(this RouteCollection routes, string routePrefix, string controllerName, string[] namespaces) {
            // Adds a missing trailing slash so the prefix joins the templates, e.g. "designer"
            // becomes "designer/"; a null or empty prefix is left as is, so the routes start at
            // the root.
            if (!string.IsNullOrEmpty(routePrefix) && routePrefix.Last() != '/')
                routePrefix += "/";

            // The "namespaces" data token limits which namespaces MVC searches for the controller;
            // all four routes share it and the empty constraints.
            RouteValueDictionary routeValueNamespaces = new RouteValueDictionary { { "namespaces", namespaces } };
            RouteValueDictionary routeValueConstraints = new RouteValueDictionary();

            // Each route is inserted at index 0, so the final order is "dashboards",
            // "dashboards/{dashboardId}", "dataSources", then this one.
            routes.Insert(0, new Route(routePrefix + "data/{action}/{dashboardId}/{itemId}", new RouteValueDictionary {
                { "controller", controllerName },{ "action", "DashboardItemPostAction" },{ "dashboardId", UrlParameter.Optional},{ "itemId", UrlParameter.Optional }
            }, routeValueConstraints, routeValueNamespaces, new MvcRouteHandler()));
            routes.Insert(0, new Route(routePrefix + "dataSources", new RouteValueDictionary {
                { "controller", controllerName },{ "action", "GetDataSourcesAction" },{ "dashboardId", UrlParameter.Optional}
            }, routeValueConstraints, routeValueNamespaces, new MvcRouteHandler()));
            routes.Insert(0, new Route(routePrefix + "dashboards/{dashboardId}", new RouteValueDictionary {
                { "controller", controllerName },{ "action", "DashboardAction"},{ "dashboardId", UrlParameter.Optional}
            }, routeValueConstraints, routeValueNamespaces, new MvcRouteHandler()));
            routes.Insert(0, new Route(routePrefix + "dashboards", new RouteValueDictionary {
                { "controller", controllerName },{ "action", "GetDashboardsAction" }
            }, routeValueConstraints, routeValueNamespaces, new MvcRouteHandler()));
        }
    }
}
