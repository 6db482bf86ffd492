// Stand-in for DevExpress (not served): the items a bar or menu shows, in order; a menu's items
// belong to its bar manager.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraBars
{
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> links = new List<BarItemLink>();
        private readonly PopupControl owner;

        public BarItemLinkCollection(PopupControl owner = null) { this.owner = owner; }

        public int Count => links.Count;
        public BarItemLink this[int index] => links[index];

        public BarItemLink Add(BarItem item) => Insert(links.Count, item);
        public BarItemLink Add(BarItem item, bool beginGroup) { var link = Add(item); link.BeginGroup = beginGroup; return link; }
        public BarItemLink Insert(int index, BarItem item)
        {
            // An item added to a menu joins the menu's bar manager, as in DevExpress.
            if (item.Manager == null && owner?.Manager != null) item.Manager = owner.Manager;
            var link = new BarItemLink(item); links.Insert(index, link); return link;
        }
        public void RemoveAt(int index) => links.RemoveAt(index);
        public void Clear() => links.Clear();

        public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
