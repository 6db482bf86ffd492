// Stand-in for DevExpress (not served): a layout item holding one control.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; internal set; }
    }
}
