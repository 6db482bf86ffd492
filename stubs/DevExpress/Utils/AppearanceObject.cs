// Stand-in for DevExpress (not served): font, colours and text options of a part of a control.
// Setting a font or colour switches its Use* option on; a Changed event lets the owner repaint.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        private Font font;
        private Color foreColor = Color.Empty, backColor = Color.Empty, borderColor = Color.Empty;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public event EventHandler Changed;

        public Font Font { get => font; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>Copies the settings in force onto a WinForms control.</summary>
        public void ApplyTo(System.Windows.Forms.Control control)
        {
            if (Options.UseFont && font != null) control.Font = font;
            if (Options.UseForeColor && !foreColor.IsEmpty) control.ForeColor = foreColor;
            if (Options.UseBackColor && !backColor.IsEmpty) try { control.BackColor = backColor; } catch (ArgumentException) { }
        }
    }
}
