// Stand-in for DevExpress (not served): the skinned form is a plain WinForms form here.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}
