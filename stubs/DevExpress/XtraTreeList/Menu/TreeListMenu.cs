// Stand-in for DevExpress (not served): a context menu over a TreeList, shown as a WinForms menu.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraTreeList.Menu
{
    public class TreeListMenu : DXPopupMenu
    {
        private readonly TreeList owner;
        public TreeListMenu(TreeList owner) { this.owner = owner; }

        public void Show(Point position) => ShowAt(owner, position);
    }
}
