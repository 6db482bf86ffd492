// Stand-in for DevExpress (not served): the items a bar or menu shows, in order.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraBars
{
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> links = new List<BarItemLink>();
        private readonly System.Func<BarManager> manager;

        public BarItemLinkCollection(System.Func<BarManager> manager = null) { this.manager = manager; }

        public int Count => links.Count;
        public BarItemLink this[int index] => links[index];

        public BarItemLink Add(BarItem item) => Insert(links.Count, item);
        public BarItemLink Add(BarItem item, bool beginGroup) { var link = Add(item); link.BeginGroup = beginGroup; return link; }
        public BarItemLink Insert(int index, BarItem item)
        {
            // An item linked into a menu of a bar manager joins that manager.
            if (item.Manager == null && manager != null) item.Manager = manager();
            var link = new BarItemLink(item);
            links.Insert(index, link);
            return link;
        }
        public void RemoveAt(int index) => links.RemoveAt(index);
        public void Clear() => links.Clear();

        public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
