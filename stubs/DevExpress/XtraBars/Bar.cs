// Stand-in for DevExpress (not served): a tool bar of a BarManager: the items it shows.
namespace DevExpress.XtraBars
{
    public class Bar
    {
        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public BarItemLink AddItem(BarItem item) { Manager?.Items.Add(item); return ItemLinks.Add(item); }
    }
}
