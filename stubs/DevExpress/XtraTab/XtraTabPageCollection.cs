// Stand-in for DevExpress (not served): all pages of an XtraTabControl, hidden ones included.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTab
{
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly List<XtraTabPage> pages = new List<XtraTabPage>();
        private readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public int Count => pages.Count;
        public XtraTabPage this[int index] => pages[index];

        public XtraTabPage Add(string text) { var page = new XtraTabPage { Text = text }; Add(page); return page; }
        public void Add(XtraTabPage page) => Insert(pages.Count, page);
        public void Insert(int index, XtraTabPage page) { page.Owner = owner; pages.Insert(index, page); owner.SyncPages(); }

        public IEnumerator<XtraTabPage> GetEnumerator() => pages.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
