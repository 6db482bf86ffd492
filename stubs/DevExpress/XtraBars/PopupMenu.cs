// Stand-in for DevExpress (not served): a menu of bar items, shown as a WinForms context menu
// built from its links when it opens (hidden links and items left out, sub-items as sub-menus).
// BeforePopup runs first and may cancel the opening.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class PopupMenu : PopupMenuBase, System.ComponentModel.ISupportInitialize
    {
        private ContextMenuStrip strip;

        public PopupMenu() { }
        public PopupMenu(System.ComponentModel.IContainer container) { container?.Add(this); }

        public string Name { get; set; }
        /// <summary>A ribbon's menu uses the ribbon's bar manager.</summary>
        public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon { get => Manager == null ? null : Manager.Ribbon; set => Manager = value?.Manager; }
        public void BeginInit() { }
        public void EndInit() { }

        public BarItemLink AddItem(BarItem item) { Manager?.Items.Add(item); return ItemLinks.Add(item); }

        public override bool Visible => strip != null && strip.Visible;

        public event CancelEventHandler BeforePopup;

        public override void Show(Control owner, Point location) { if (Opening()) { Build(); strip.Show(owner, location); } }
        public override void ShowPopup(Point screenPoint) { if (Opening()) { Build(); strip.Show(screenPoint); } }

        private bool Opening()
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            return !e.Cancel;
        }
        public override void Hide() => strip?.Close();

        private void Build()
        {
            strip?.Dispose();
            strip = new ContextMenuStrip { ShowItemToolTips = Manager?.ShowScreenTipsInMenus ?? false };
            Fill(strip.Items, ItemLinks, Manager?.ShowShortcutInScreenTips ?? false);
        }

        private static void Fill(ToolStripItemCollection target, BarItemLinkCollection links, bool shortcutInTips)
        {
            foreach (var link in links)
            {
                var item = link.Item;
                if (!link.Visible || item.Visibility == BarItemVisibility.Never) continue;
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                var entry = new ToolStripMenuItem(link.Caption, item.Glyph) { Enabled = item.Enabled, Name = item.Name };
                var key = item.ItemShortcut?.Key ?? Keys.None;
                entry.ToolTipText = shortcutInTips && key != Keys.None ? $"{item.Hint} ({key})" : item.Hint;
                if (item is BarButtonItem b && (b.ButtonStyle == BarButtonStyle.Check || b.ButtonStyle == BarButtonStyle.CheckDropDown)) entry.Checked = b.Down;
                if (item is BarSubItem sub) Fill(entry.DropDownItems, sub.ItemLinks, shortcutInTips);
                else { var current = link; entry.Click += (s, e) => current.Item.PerformClick(current); }
                target.Add(entry);
            }
        }

        protected override void Dispose(bool disposing) { if (disposing) strip?.Dispose(); base.Dispose(disposing); }
    }
}
