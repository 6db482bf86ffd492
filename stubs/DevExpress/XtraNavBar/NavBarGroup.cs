// Stand-in for DevExpress (not served): a captioned group of links in a nav bar; an expanded
// group shows its links under its caption.
using System.Drawing;

namespace DevExpress.XtraNavBar
{
    public class NavBarGroup
    {
        private bool expanded;
        public NavBarGroup() { ItemLinks = new NavBarItemLinkCollection(this); }

        public string Name { get; set; }
        public string Caption { get; set; } = "";
        public Image LargeImage { get; set; }
        public Image SmallImage { get; set; }
        public bool Expanded { get => expanded; set { expanded = value; NavBar?.LayoutChanged(); } }
        public NavBarItemLinkCollection ItemLinks { get; }
        public NavBarControl NavBar { get; internal set; }

        /// <summary>Adds a new item to this group and returns its link.</summary>
        public NavBarItemLink AddItem() => ItemLinks.Add(new NavBarItem());
    }
}
