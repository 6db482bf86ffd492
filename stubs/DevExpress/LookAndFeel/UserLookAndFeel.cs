// Stand-in for DevExpress (not served): a control's skin choice. Skins are DevExpress artwork and
// are not drawn here: the choice is kept (and read back) while the control keeps the WinForms look.
using System.Drawing;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public LookAndFeelStyle Style { get; set; }
        public string SkinName { get; set; } = "";
        public Color SkinMaskColor { get; set; }

        public void SetSkinStyle(string skinName) { SkinName = skinName; UseDefaultLookAndFeel = false; }
    }
}
