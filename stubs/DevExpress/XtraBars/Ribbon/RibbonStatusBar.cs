// Stand-in for DevExpress (not served): the status bar under a ribbon form: its item links on a
// WinForms ToolStrip docked at the bottom, following the items whenever the program is idle.
using System;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonStatusBar : Control
    {
        private readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill, CanOverflow = false };
        private BarItemLink[] shown = new BarItemLink[0];

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 28;
            Controls.Add(strip);
        }

        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Application.Idle += OnIdle; Sync(); }
        protected override void OnHandleDestroyed(EventArgs e) { Application.Idle -= OnIdle; base.OnHandleDestroyed(e); }
        private void OnIdle(object sender, EventArgs e) => Sync();

        private void Sync()
        {
            if (!ItemLinks.SequenceEqual(shown))
            {
                shown = ItemLinks.ToArray();
                foreach (ToolStripItem old in strip.Items.Cast<ToolStripItem>().ToList()) old.Dispose();
                strip.Items.Clear();
                var editor = BarAndDockingController.Default.AppearancesRibbon.Editor;
                BarItemLinkStrip.Fill(strip, ItemLinks, editor.Options.UseFont ? editor.Font : null);
            }
            else BarItemLinkStrip.Update(strip);
        }
    }
}
