// Stand-in for DevExpress (not served): shows the MDI children of a form as tabs: a WinForms
// TabControl strip at the top of the MDI area with one tab per open child (its title), the
// active child's tab selected; picking a tab activates that child. Children open maximized.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTabbedMdi
{
    public class XtraTabbedMdiManager : Component, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Top, Height = 24, Visible = false };
        private Form mdiParent;

        public XtraTabbedMdiManager()
        {
            tabs.SelectedIndexChanged += (s, e) =>
            {
                if (tabs.SelectedTab?.Tag is Form child && mdiParent?.ActiveMdiChild != child) child.Activate();
            };
        }

        public XtraTabbedMdiManager(IContainer container) : this() { container?.Add(this); }

        public Form MdiParent
        {
            get => mdiParent;
            set
            {
                if (mdiParent != null) { mdiParent.MdiChildActivate -= OnMdiChildActivate; mdiParent.Controls.Remove(tabs); }
                mdiParent = value;
                if (mdiParent != null) { mdiParent.MdiChildActivate += OnMdiChildActivate; mdiParent.Controls.Add(tabs); }
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private TabPage PageOf(Form child) => tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == child);

        private void OnMdiChildActivate(object sender, EventArgs e)
        {
            foreach (var child in mdiParent.MdiChildren)
            {
                if (PageOf(child) != null) continue;
                var page = new TabPage(child.Text) { Tag = child };
                child.TextChanged += (s, a) => page.Text = child.Text;
                child.FormClosed += (s, a) => { tabs.TabPages.Remove(page); page.Dispose(); tabs.Visible = tabs.TabCount > 0; };
                tabs.TabPages.Add(page);
                child.WindowState = FormWindowState.Maximized;
            }
            var active = mdiParent.ActiveMdiChild == null ? null : PageOf(mdiParent.ActiveMdiChild);
            if (active != null && tabs.SelectedTab != active) tabs.SelectedTab = active;
            tabs.Visible = tabs.TabCount > 0;
        }

        protected override void Dispose(bool disposing) { if (disposing) MdiParent = null; base.Dispose(disposing); }
    }
}
