// Stand-in for DevExpress (not served): an editor with a drop-down window (PopupWindow).
using System.Windows.Forms;

namespace DevExpress.Utils.Win
{
    public interface IPopupControl
    {
        Control PopupWindow { get; }
    }
}
