// Stand-in for DevExpress (not served): a button of bars and menus; a check-style button stays
// down (Down) after a click; DropDownControl is what its drop-down part opens.
namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut)
        {
            Caption = caption;
            ItemShortcut = shortcut ?? BarShortcut.Empty;
            Manager = manager;
        }

        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down { get; set; }
        public PopupControl DropDownControl { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        public bool ActAsDropDown { get; set; }
        public bool AllowDrawArrow { get; set; } = true;

        protected override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = !Down;
        }
    }
}
