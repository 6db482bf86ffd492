/*
 * Fluent builder for a large ribbon button route. Each setter writes one property of a single
 * route object and returns the builder, and Build returns that route object itself.
 */
using Dalnovio.Common.Utils;
using System;
using System.Drawing;

namespace Dalnovio.Framework.CoreApplication
{

    public class CoreApplicationRouteLargeButtonBuilder
    {

        private ICoreApplicationRoute Route { get; set; }

        /// <summary>
        /// The id string must parse as a Guid or construction throws. The parsed id replaces the
        /// random id that the route constructor generated.
        /// </summary>
        public CoreApplicationRouteLargeButtonBuilder(string a_id)
        {
            Route = new CoreApplicationRouteBase();

            Route.Id = Guid.Parse(a_id);

            Route.Type = RouteType.LargeButton;
        }

        public CoreApplicationRouteLargeButtonBuilder SetCaption(string a_caption)
        {
            Route.Caption = a_caption;

            return this;
        }

        public CoreApplicationRouteLargeButtonBuilder SetImage(Image a_image)
        {
            Route.Image = a_image;

            return this;
        }
        
        /// <summary>
        /// The action is not stored as given. The guardian singleton's GuardRouteAction receives it
        /// along with the optional error handler, and the delegate it returns is what the ribbon
        /// buttons call with the parent form.
        /// </summary>
        public CoreApplicationRouteLargeButtonBuilder SetAction(CoreApplicationRouteExecute a_action,Action<Exception> ErrorHandler = null)
        {
            Route.Execute = SimpleSingleton<CoreApplicationRouteActionGuardian>.GetInstance().GuardRouteAction(a_action,ErrorHandler);

            return this;
        }

        public CoreApplicationRouteLargeButtonBuilder SetDisableWhenLogoutUser(bool a_disable)
        {
            Route.DisableWhenLogoutUser = a_disable;

            return this;
        }

        public CoreApplicationRouteLargeButtonBuilder SetDisableWhenLogoutEntidadeEmpresarial(bool a_disable)
        {
            Route.DisableWhenLogoutEntidadeEmpresarial = a_disable;

            return this;
        }

        public ICoreApplicationRoute Build()
        {
            return Route;
        }

    }

}
