// Stand-in for DevExpress (not served): a text label (a WinForms Label) with an appearance
// (font, colours, alignment) and DevExpress' auto-size modes.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label, ISupportLookAndFeel
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        bool ISupportLookAndFeel.IgnoreChildren => true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Stored only: nothing in this stub reads it, whereas DevExpress uses it to let the label
        /// size itself inside a layout control.
        /// </summary>
        public bool AutoSizeInLayoutControl { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; ApplyAppearance(); }
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            var h = Appearance.TextOptions.HAlignment;
            var v = Appearance.TextOptions.VAlignment;
            int col = h == HorzAlignment.Center ? 1 : h == HorzAlignment.Far ? 2 : 0;
            int row = v == VertAlignment.Center ? 1 : v == VertAlignment.Bottom ? 2 : 0;
            TextAlign = (ContentAlignment)(1 << (row * 4 + col));
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (autoSizeMode != LabelAutoSizeMode.Vertical) return base.GetPreferredSize(proposedSize);
            var size = TextRenderer.MeasureText(Text, Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak);
            return new Size(Width, size.Height + Padding.Vertical);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            if (autoSizeMode == LabelAutoSizeMode.Vertical) Height = GetPreferredSize(Size.Empty).Height;
        }
    }
}
