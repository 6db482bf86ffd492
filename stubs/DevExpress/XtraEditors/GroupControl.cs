// Stand-in for DevExpress (not served): a panel with a caption strip on top (drawn when
// ShowCaption is on; the children lie below it).
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class GroupControl : PanelControl
    {
        private bool showCaption = true;

        public GroupControl() { SetStyle(ControlStyles.ResizeRedraw, true); UpdateCaptionSpace(); }


        public bool ShowCaption { get => showCaption; set { showCaption = value; UpdateCaptionSpace(); } }

        /// <summary>
        /// The caption font comes from Appearance in this stub, unlike DevExpress, which takes it
        /// from AppearanceCaption.
        /// </summary>
        private int CaptionHeight => (Appearance.Options.UseFont && Appearance.Font != null ? Appearance.Font : Font).Height + 6;

        private void UpdateCaptionSpace() { Padding = showCaption ? new Padding(0, CaptionHeight, 0, 0) : Padding.Empty; Invalidate(); }

        protected override void OnTextChanged(System.EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnFontChanged(System.EventArgs e) { base.OnFontChanged(e); UpdateCaptionSpace(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!showCaption) return;
            var font = Appearance.Options.UseFont && Appearance.Font != null ? Appearance.Font : Font;
            var band = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, band);
            TextRenderer.DrawText(e.Graphics, Text, font, new Rectangle(4, 0, band.Width - 8, band.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }
}
