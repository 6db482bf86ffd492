// Stand-in for DevExpress (not served): the base of the push buttons (a WinForms Button).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class BaseButton : Button { }
}
