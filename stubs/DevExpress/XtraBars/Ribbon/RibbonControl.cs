// Stand-in for DevExpress (not served): the ribbon, on a WinForms TabControl: one tab per page,
// on it one ToolStrip per group with the group's caption under it. Pages, groups and items are
// kept here and in the bar items; whenever the program is idle the tabs follow them (built again
// when pages, groups or links changed, else captions, images and states brought up to date).
// Fonts and the large image size come from BarAndDockingController.Default.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly List<ToolStrip> strips = new List<ToolStrip>();
        private object[] shown = new object[0];

        public RibbonControl()
        {
            Manager = new BarManager { Ribbon = this };
            ExpandCollapseItem = new BarButtonItem { Manager = Manager, Visibility = BarItemVisibility.Never };
            Dock = DockStyle.Top;
            Height = 120;
            Controls.Add(tabs);
        }

        internal BarManager Manager { get; }
        public BarManagerItems Items => Manager.Items;
        public RepositoryItemCollection RepositoryItems => Manager.RepositoryItems;
        public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
        public BarButtonItem ExpandCollapseItem { get; }
        public RibbonStatusBar StatusBar { get; set; }
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public int MaxItemId { get; set; }
        public bool AllowKeyTips { get; set; } = true;
        public bool AllowMdiChildButtons { get; set; } = true;
        public bool AllowMinimizeRibbon { get; set; } = true;
        public bool AllowTrimPageText { get; set; } = true;
        public bool ShowQatLocationSelector { get; set; } = true;
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Application.Idle += OnIdle; Sync(); }
        protected override void OnHandleDestroyed(EventArgs e) { Application.Idle -= OnIdle; base.OnHandleDestroyed(e); }
        private void OnIdle(object sender, EventArgs e) => Sync();

        private object[] Structure()
        {
            var parts = new List<object>();
            foreach (var page in Pages.Where(p => p.Visible))
            {
                parts.Add(page); parts.Add(page.Text); parts.Add(page.Image);
                foreach (var group in page.Groups.Where(g => g.Visible)) { parts.Add(group); parts.Add(group.Text); parts.AddRange(group.ItemLinks); }
            }
            return parts.ToArray();
        }

        private void Sync()
        {
            var now = Structure();
            if (!now.SequenceEqual(shown)) { shown = now; Build(); }
            foreach (var strip in strips) BarItemLinkStrip.Update(strip);
        }

        private void Build()
        {
            var look = BarAndDockingController.Default;
            var fonts = look.AppearancesRibbon;
            var selected = tabs.SelectedIndex;
            tabs.SuspendLayout();
            foreach (TabPage old in tabs.TabPages.Cast<TabPage>().ToList()) old.Dispose();
            tabs.TabPages.Clear();
            strips.Clear();
            tabs.ImageList = new ImageList { ImageSize = look.PropertiesBar.DefaultGlyphSize, ColorDepth = ColorDepth.Depth32Bit };
            if (fonts.PageHeader.Options.UseFont && fonts.PageHeader.Font != null) tabs.Font = fonts.PageHeader.Font;
            foreach (var page in Pages.Where(p => p.Visible))
            {
                var tab = new TabPage(page.Text);
                if (page.Image != null) { tabs.ImageList.Images.Add(page.Image); tab.ImageIndex = tabs.ImageList.Images.Count - 1; }
                var row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (var group in page.Groups.Where(g => g.Visible))
                {
                    var box = new Panel { Height = Height - tabs.ItemSize.Height - 12, Margin = new Padding(2, 0, 2, 0), BorderStyle = BorderStyle.FixedSingle };
                    var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false, Dock = DockStyle.Fill, ImageScalingSize = look.PropertiesBar.DefaultLargeGlyphSize };
                    if (fonts.Item.Options.UseFont && fonts.Item.Font != null) strip.Font = fonts.Item.Font;
                    var caption = new Label { Text = group.Text, Dock = DockStyle.Bottom, AutoSize = false, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
                    if (fonts.PageGroupCaption.Options.UseFont && fonts.PageGroupCaption.Font != null) caption.Font = fonts.PageGroupCaption.Font;
                    caption.Height = caption.PreferredHeight + 2;
                    BarItemLinkStrip.Fill(strip, group.ItemLinks, fonts.Editor.Options.UseFont ? fonts.Editor.Font : null);
                    box.Controls.Add(strip);
                    box.Controls.Add(caption);
                    box.Width = Math.Max(strip.PreferredSize.Width, caption.PreferredWidth) + 4;
                    row.Controls.Add(box);
                    strips.Add(strip);
                }
                tab.Controls.Add(row);
                tabs.TabPages.Add(tab);
            }
            if (selected >= 0 && selected < tabs.TabCount) tabs.SelectedIndex = selected;
            tabs.ResumeLayout();
        }
    }
}
