// Stand-in for DevExpress (not served): the settings of a popup editor: its drop-down button,
// the popup's size and look, and the CloseUp / Popup events.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.Combo;

        public Size PopupFormSize { get; set; }
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public bool ShowDropDown { get; set; } = true;

        public event CloseUpEventHandler CloseUp;
        public event EventHandler Popup;
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) => CloseUp?.Invoke(sender, e);
        internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);
    }
}
