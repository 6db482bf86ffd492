// Stand-in for DevExpress (not served): something that drops down under a button or at a point.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars
{
    public abstract class PopupControl : Component, IDXDropDownControl
    {
        public BarManager Manager { get; set; }

        public abstract void Show(Control owner, Point location);
        public abstract void Hide();
        public abstract bool Visible { get; }

        /// <summary>Opens at a point of the screen.</summary>
        public abstract void ShowPopup(Point screenPoint);
    }
}
