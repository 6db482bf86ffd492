// Stand-in for DevExpress (not served): a button with a drop-down part (an arrow strip on its
// right) that opens DropDownControl (a popup menu) under the button; the rest raises Click.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 14;
        private DropDownArrowStyle arrowStyle;

        public IDXDropDownControl DropDownControl { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get => arrowStyle; set { arrowStyle = value; Invalidate(); } }
        public bool ActAsDropDown { get; set; }

        public event EventHandler ArrowButtonClick;

        private bool HasArrow => arrowStyle != DropDownArrowStyle.Hide;

        /// <summary>Opens the drop-down under the button.</summary>
        public void ShowDropDown()
        {
            ArrowButtonClick?.Invoke(this, EventArgs.Empty);
            DropDownControl?.Show(this, new Point(0, Height));
        }


        private bool onArrow;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            onArrow = ActAsDropDown || (HasArrow && e.X >= Width - ArrowWidth);
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (onArrow) { onArrow = false; base.OnClick(e); ShowDropDown(); return; }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasArrow) return;
            int x = Width - ArrowWidth, y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, 3, x, Height - 4);
            e.Graphics.FillPolygon(Enabled ? Brushes.Black : Brushes.Gray, new[] { new Point(x + 3, y - 2), new Point(x + 11, y - 2), new Point(x + 7, y + 2) });
        }
    }
}
