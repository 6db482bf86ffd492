// Stand-in for DevExpress (not served): a key combination that fires an editor button.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }
}
