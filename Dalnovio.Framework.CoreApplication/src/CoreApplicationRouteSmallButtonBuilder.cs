/*
 * Fluent builder for a small ribbon button route that matches the large button builder but sets
 * the type to SmallButton. The setters change one route object, which Build returns.
 */
using Dalnovio.Common.Utils;
using System;
using System.Drawing;

namespace Dalnovio.Framework.CoreApplication
{

    public class CoreApplicationRouteSmallButtonBuilder
    {

        private ICoreApplicationRoute Route { get; set; }

        /// <summary>
        /// An id string that is not a valid Guid makes the constructor throw before any setter can
        /// run.
        /// </summary>
        public CoreApplicationRouteSmallButtonBuilder(string a_id)
        {
            Route = new CoreApplicationRouteComboBoxBase();

            Route.Id = Guid.Parse(a_id);

            Route.Type = RouteType.SmallButton;
        }

        public CoreApplicationRouteSmallButtonBuilder SetCaption(string a_caption)
        {
            Route.Caption = a_caption;

            return this;
        }

        /// <summary>
        /// The image is stored, but NewSmallButton paints only the caption, so the image does not
        /// show on that button.
        /// </summary>
        public CoreApplicationRouteSmallButtonBuilder SetImage(Image a_image)
        {
            Route.Image = a_image;

            return this;
        }

        /// <summary>
        /// Execute holds the delegate that the guardian singleton returns for this action and error
        /// handler. Calling SetAction again replaces it.
        /// </summary>
        public CoreApplicationRouteSmallButtonBuilder SetAction(CoreApplicationRouteExecute a_action,Action<Exception> ErrorHandler = null)
        {
            Route.Execute = SimpleSingleton<CoreApplicationRouteActionGuardian>.GetInstance().GuardRouteAction(a_action,ErrorHandler);

            return this;
        }

        public CoreApplicationRouteSmallButtonBuilder SetDisableWhenLogoutUser(bool a_disable)
        {
            Route.DisableWhenLogoutUser = a_disable;

            return this;
        }

        public CoreApplicationRouteSmallButtonBuilder SetDisableWhenLogoutEntidadeEmpresarial(bool a_disable)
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
