/*
 * Fluent builder that fills one combo box route and returns that same instance from Build. Setter
 * calls made after Build still change the route that was returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Framework.CoreApplication
{

    public class CoreApplicationRouteComboBoxBuilder<T> where T : class
    {

        private ICoreApplicationRouteComboBox Route { get; set; }

        /// <summary>
        /// Guid.Parse throws on a null or malformed id string, so an invalid id fails here at
        /// construction rather than at Build.
        /// </summary>
        public CoreApplicationRouteComboBoxBuilder(string a_id)
        {
            Route = new CoreApplicationRouteComboBoxBase();

            Route.Id = Guid.Parse(a_id);

            Route.Type = RouteType.ComboBox;
        }

        public CoreApplicationRouteComboBoxBuilder<T> SetCaption(string a_caption)
        {
            Route.Caption = a_caption;

            return this;
        }

        /// <summary>
        /// The typed list is copied into a new List&lt;object&gt;, so items added to the caller's
        /// list afterwards never reach the bound data source. A null list throws.
        /// </summary>
        public CoreApplicationRouteComboBoxBuilder<T> SetList(List<T> a_list)
        {
            Route.ListToBind = a_list.Cast<Object>().ToList();

            return this;
        }

        public CoreApplicationRouteComboBoxBuilder<T> SetIsSession(bool a_isSession)
        {
            Route.IsSession = a_isSession;

            return this;
        }

        public CoreApplicationRouteComboBoxBuilder<T> SetDisableWhenLogoutUser(bool a_disable)
        {
            Route.DisableWhenLogoutUser = a_disable;

            return this;
        }

        public CoreApplicationRouteComboBoxBuilder<T> SetDisableWhenLogoutEntidadeEmpresarial(bool a_disable)
        {
            Route.DisableWhenLogoutEntidadeEmpresarial = a_disable;

            return this;
        }

        public ICoreApplicationRouteComboBox Build()
        {
            return Route;
        }
    }

}
