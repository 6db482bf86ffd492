// Stand-in for DevExpress (not served): a tab control (a WinForms TabControl) whose pages can be
// hidden (PageVisible) and which reports the page it moves to in SelectedPageChanged.
using System;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl
    {
        private XtraTabPage previous;
        private bool syncing;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }

        public new XtraTabPageCollection TabPages { get; }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set { if (value != null && value.PageVisible) SelectedTab = value; }
        }

        /// <summary>Shows the visible pages, in the collection's order.</summary>
        internal void SyncPages()
        {
            var wanted = TabPages.Where(p => p.PageVisible).ToList();
            var shown = base.TabPages.Cast<TabPage>().ToList();
            if (wanted.SequenceEqual(shown)) return;
            var selected = SelectedTab;
            syncing = true;
            try
            {
                foreach (var p in shown.Where(p => !wanted.Contains(p))) base.TabPages.Remove(p);
                for (int i = 0; i < wanted.Count; i++)
                {
                    int at = base.TabPages.IndexOf(wanted[i]);
                    if (at == i) continue;
                    if (at >= 0) base.TabPages.Remove(wanted[i]);
                    base.TabPages.Insert(i, wanted[i]);
                }
                if (selected != null && wanted.Contains(selected)) SelectedTab = selected;
            }
            finally { syncing = false; }
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (syncing) return;
            var page = SelectedTabPage;
            if (page == previous) return;
            var prev = previous;
            previous = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }
    }
}
