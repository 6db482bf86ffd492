// Stand-in for DevExpress (not served): the form that carries a ribbon and its status bar (both
// are controls of the form; the title bar stays the window's own).
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
    }
}
