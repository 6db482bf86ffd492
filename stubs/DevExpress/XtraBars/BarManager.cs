// Stand-in for DevExpress (not served): keeps the bar items of a form and fires an item when its
// shortcut is pressed on that form.
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;

namespace DevExpress.XtraBars
{
    public class BarManager : ComponentEditorContainer
    {
        private Form form;

        public BarManager() { Items = new BarManagerItems(this); }

        public BarManagerItems Items { get; }
        internal DevExpress.XtraBars.Ribbon.RibbonControl Ribbon { get; set; }

        /// <summary>Menus of this manager show an item's hint as its tool tip.</summary>
        public bool ShowScreenTipsInMenus { get; set; }
        /// <summary>Tool tips name the item's shortcut too.</summary>
        public bool ShowShortcutInScreenTips { get; set; }

        /// <summary>The editor of a bar edit item that is open now (none here: bars show no editors).</summary>
        public BaseEdit ActiveEditor => null;

        public event ItemClickEventHandler ItemClick;
        internal void RaiseItemClick(BarItem item, ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        public Form Form
        {
            get => form;
            set
            {
                if (form == value) return;
                if (form != null) form.KeyDown -= OnFormKeyDown;
                form = value;
                if (form != null) { form.KeyPreview = true; form.KeyDown += OnFormKeyDown; }
            }
        }

        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled || e.KeyData == Keys.None) return;
            foreach (var item in Items)
                if (item.ItemShortcut != null && item.ItemShortcut.Key == e.KeyData && item.Enabled) { item.PerformClick(); e.Handled = true; return; }
        }
    }
}
