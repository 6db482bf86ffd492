// Stand-in for DevExpress (not served): a button drawn inside a ButtonEdit (left or right of the
// text), with its own Click; the editor's ButtonClick also fires for it.
using System;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        /// <summary>
        /// This stub drops imageLocation, the four appearances, toolTipTitle, superTip and
        /// enableImageTransparency, unlike DevExpress, which keeps each of them on the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, string toolTip, KeyShortcut shortcut,
            SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered,
            SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled,
            string toolTipTitle, object tag, object superTip, bool enableImageTransparency)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft;
            Image = image; ToolTip = toolTip; Shortcut = shortcut; Tag = tag;
        }

        private ButtonPredefines kind = ButtonPredefines.Ellipsis;
        private string caption = "";
        private Image image;
        private bool enabled = true, visible = true, isLeft;
        private int width = -1;

        public ButtonPredefines Kind { get => kind; set { kind = value; OnChanged(); } }
        public string Caption { get => caption; set { caption = value; OnChanged(); } }
        public Image Image { get => image; set { image = value; OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public bool Visible { get => visible; set { visible = value; OnChanged(); } }
        public bool IsLeft { get => isLeft; set { isLeft = value; OnChanged(); } }
        public int Width { get => width; set { width = value; OnChanged(); } }
        public string ToolTip { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public object Tag { get; set; }

        public event EventHandler Click;
        internal event EventHandler Changed;

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        internal void RaiseClick(object sender) => Click?.Invoke(sender, EventArgs.Empty);

        /// <summary>The sign shown on the button when it has no image.</summary>
        internal string Sign()
        {
            if (!string.IsNullOrEmpty(caption)) return caption;
            switch (kind)
            {
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                case ButtonPredefines.Delete: case ButtonPredefines.Close: case ButtonPredefines.Clear: return "x";
                case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "v";
                case ButtonPredefines.SpinUp: case ButtonPredefines.Up: return "^";
                case ButtonPredefines.Left: return "<";
                case ButtonPredefines.Right: return ">";
                case ButtonPredefines.Glyph: return "";
                case ButtonPredefines.Search: return "?";
                case ButtonPredefines.OK: return "ok";
                // Undo and Redo fall through to the three dots of Ellipsis in this stub, unlike
                // DevExpress, which draws its own glyph for each.
                default: return "...";
            }
        }
    }
}
