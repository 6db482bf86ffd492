// Stand-in for DevExpress (not served): a menu of DXMenuItems shown as a WinForms context menu.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXPopupMenu
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();

        public ContextMenuStrip ShowAt(Control control, Point position)
        {
            var strip = new ContextMenuStrip();
            foreach (var item in Items)
            {
                var current = item;
                strip.Items.Add(new ToolStripMenuItem(item.Caption, null, (s, e) => current.PerformClick()) { Enabled = item.Enabled });
            }
            strip.Show(control, position);
            return strip;
        }
    }
}
