// Stand-in for DevExpress (not served): a container panel (a WinForms Panel) with DevExpress'
// border kinds and an appearance.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportLookAndFeel
    {
        private BorderStyles borderStyle;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); Invalidate(); };
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        bool ISupportLookAndFeel.IgnoreChildren => false;
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public new BorderStyles BorderStyle
        {
            get => borderStyle;
            // All kinds but NoBorder become one single-line border here; DevExpress draws each
            // kind its own way.
            set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}
