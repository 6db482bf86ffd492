/*
 * Route object holding a ribbon item's caption, id, item type, image, click action and two logout
 * flags. The constructor gives each instance a new random id, sets the type to large button with
 * no image or action, and sets both disable flags to true.
 */
using System;
using System.Drawing;

namespace Dalnovio.Framework.CoreApplication
{

    public class CoreApplicationRouteBase : ICoreApplicationRoute
    {
        public string Caption { get; set; }

        public Guid Id { get; set; }

        public RouteType Type { get; set; }

        public Image Image { get; set; }

        public CoreApplicationRouteExecute Execute { get; set; }

        public bool DisableWhenLogoutUser { get; set; }

        public bool DisableWhenLogoutEntidadeEmpresarial { get; set; }

        public CoreApplicationRouteBase()
        {
            this.Caption = string.Empty;
            this.Id = Guid.NewGuid();
            this.Type = RouteType.LargeButton;
            this.Image = null;
            this.Execute = null;
            this.DisableWhenLogoutUser = true;
            this.DisableWhenLogoutEntidadeEmpresarial = true;
        }
    }

}
