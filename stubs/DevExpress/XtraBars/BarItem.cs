// Stand-in for DevExpress (not served): a command of bars and menus (caption, images, state).
// Menus and bars show it through BarItemLinks; a click raises ItemClick.
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars
{
    public class BarItem : Component
    {
        private BarManager manager;

        public BarManager Manager
        {
            get => manager;
            set { manager = value; if (value != null && !value.Items.Contains(this)) value.Items.Add(this); }
        }

        public string Name { get; set; }
        public int Id { get; set; }
        public DevExpress.XtraBars.Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public string Caption { get; set; } = "";
        public string Hint { get; set; }
        public Image Glyph { get; set; }
        public Image LargeGlyph { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public BarItemVisibility Visibility { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public bool CausesValidation { get; set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Clicks the item, as the user would (a disabled item does nothing).</summary>
        public void PerformClick() => PerformClick(null);

        internal void PerformClick(BarItemLink link)
        {
            if (!Enabled) return;
            OnClick(link);
            var e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            manager?.RaiseItemClick(this, e);
        }

        protected virtual void OnClick(BarItemLink link) { }
    }
}
