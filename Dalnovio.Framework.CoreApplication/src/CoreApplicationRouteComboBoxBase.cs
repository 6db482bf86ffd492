/*
 * Route object for a ribbon lookup combo box: the button route's members plus a list to bind and a
 * session flag. NewComboBox uses the flag to choose between the shared session editor and a newly
 * built one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


namespace Dalnovio.Framework.CoreApplication
{
    public class CoreApplicationRouteComboBoxBase : ICoreApplicationRouteComboBox
    {
        public string Caption { get; set; }

        public Guid Id { get; set; }

        public RouteType Type { get; set; }

        public Image Image { get; set; }

        public CoreApplicationRouteExecute Execute { get; set; }

        public List<object> ListToBind { get; set; }

        public bool IsSession { get; set; }

        public bool DisableWhenLogoutUser { get; set; }

        public bool DisableWhenLogoutEntidadeEmpresarial { get; set; }

        public CoreApplicationRouteComboBoxBase()
        {
            this.Caption = string.Empty;
            this.Id = Guid.NewGuid();
            // Type starts as LargeButton here, and the combo box builder overwrites it with
            // ComboBox.
            this.Type = RouteType.LargeButton;
            this.Image = null;
            this.Execute = null;
            this.ListToBind = new List<object>();
            this.DisableWhenLogoutUser = true;
            this.DisableWhenLogoutEntidadeEmpresarial = true;
        }
    }

}
