// Stand-in for DevExpress (not served): the key combination that fires a bar item.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut(Keys.None);
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }
}
