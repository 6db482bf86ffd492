// Stand-in for DevExpress (not served): a bar item that opens a sub-menu of other items.
namespace DevExpress.XtraBars
{
    public class BarSubItem : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
    }
}
