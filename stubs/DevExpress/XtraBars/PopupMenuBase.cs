// Stand-in for DevExpress (not served): a popup that holds links to bar items.
namespace DevExpress.XtraBars
{
    public abstract class PopupMenuBase : PopupControl
    {
        protected PopupMenuBase() { ItemLinks = new BarItemLinkCollection(this); }

        public BarItemLinkCollection ItemLinks { get; }
    }
}
