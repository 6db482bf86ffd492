// Stand-in for DevExpress (not served): something a DropDownButton can drop down (a popup menu).
using System.Drawing;

namespace DevExpress.XtraEditors
{
    public interface IDXDropDownControl
    {
        void Show(System.Windows.Forms.Control owner, Point location);
        void Hide();
        bool Visible { get; }
    }
}
