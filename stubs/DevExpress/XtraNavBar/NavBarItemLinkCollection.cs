// Stand-in for DevExpress (not served): the links of a nav bar group, in order; a change lays the
// nav bar out again.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraNavBar
{
    public class NavBarItemLinkCollection : IEnumerable<NavBarItemLink>
    {
        private readonly List<NavBarItemLink> links = new List<NavBarItemLink>();
        private readonly NavBarGroup group;
        internal NavBarItemLinkCollection(NavBarGroup group) { this.group = group; }

        public int Count => links.Count;
        public NavBarItemLink this[int index] => links[index];

        public NavBarItemLink Add(NavBarItem item) { var link = new NavBarItemLink(group, item); links.Add(link); group.NavBar?.LayoutChanged(); return link; }
        public void Clear() { links.Clear(); group.NavBar?.LayoutChanged(); }

        public IEnumerator<NavBarItemLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
