// Stand-in for DevExpress (not served): the groups of a nav bar, in order.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar
{
    public class NavBarGroupCollection : Collection<NavBarGroup>
    {
        private readonly NavBarControl owner;
        internal NavBarGroupCollection(NavBarControl owner) { this.owner = owner; }

        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }

        protected override void InsertItem(int index, NavBarGroup item) { base.InsertItem(index, item); item.NavBar = owner; owner.LayoutChanged(); }
        protected override void RemoveItem(int index) { this[index].NavBar = null; base.RemoveItem(index); owner.LayoutChanged(); }
    }
}
