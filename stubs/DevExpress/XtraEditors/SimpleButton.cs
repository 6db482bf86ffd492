// Stand-in for DevExpress (not served): a push button (a WinForms Button) with the DevExpress
// settings the project uses: image placement, no focus, a tool tip.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : BaseButton, ISupportLookAndFeel
    {
        private bool allowFocus = true;
        private ImageLocation imageLocation;
        private ImageAlignToText imageToTextAlignment;
        private string toolTip;
        private System.Windows.Forms.ToolTip tip;

        public SimpleButton() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        bool ISupportLookAndFeel.IgnoreChildren => true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>False: a click leaves the focus where it was.</summary>
        public bool AllowFocus { get => allowFocus; set { allowFocus = value; SetStyle(ControlStyles.Selectable, value); TabStop = value; } }
        public bool AutoWidthInLayoutControl { get; set; }

        /// <summary>Clicks the button even when it takes no focus (WinForms' own click needs a selectable button).</summary>
        public new void PerformClick() { if (Enabled && Visible) OnClick(System.EventArgs.Empty); }

        public ImageLocation ImageLocation { get => imageLocation; set { imageLocation = value; Place(); } }
        public ImageAlignToText ImageToTextAlignment { get => imageToTextAlignment; set { imageToTextAlignment = value; Place(); } }

        public string ToolTip
        {
            get => toolTip;
            set { toolTip = value; if (tip == null) tip = new System.Windows.Forms.ToolTip(); tip.SetToolTip(this, value); }
        }

        private void Place()
        {
            // Only the side of an ImageAlignToText value is used here (left, right, top or
            // bottom). Its second part, such as Top or Center in LeftTop, is ignored, unlike
            // DevExpress. None and any value not matched fall through to ImageLocation.
            switch (imageToTextAlignment)
            {
                case ImageAlignToText.LeftTop: case ImageAlignToText.LeftCenter: case ImageAlignToText.LeftBottom:
                    TextImageRelation = TextImageRelation.ImageBeforeText; ImageAlign = ContentAlignment.MiddleLeft; return;
                case ImageAlignToText.RightTop: case ImageAlignToText.RightCenter: case ImageAlignToText.RightBottom:
                    TextImageRelation = TextImageRelation.TextBeforeImage; ImageAlign = ContentAlignment.MiddleRight; return;
                case ImageAlignToText.TopLeft: case ImageAlignToText.TopCenter: case ImageAlignToText.TopRight:
                    TextImageRelation = TextImageRelation.ImageAboveText; return;
                case ImageAlignToText.BottomLeft: case ImageAlignToText.BottomCenter: case ImageAlignToText.BottomRight:
                    TextImageRelation = TextImageRelation.TextAboveImage; return;
            }
            // ImageLocation values other than these three, such as BottomCenter, lay the image
            // over the centred text in this stub, while DevExpress puts the image at the named
            // place.
            switch (imageLocation)
            {
                case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                case ImageLocation.MiddleLeft: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                case ImageLocation.MiddleRight: ImageAlign = ContentAlignment.MiddleRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                default: ImageAlign = ContentAlignment.MiddleCenter; TextImageRelation = TextImageRelation.Overlay; break;
            }
        }

        protected override void Dispose(bool disposing) { if (disposing) tip?.Dispose(); base.Dispose(disposing); }
    }
}
