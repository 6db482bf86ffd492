// Stand-in for DevExpress (not served): a popup that holds links to bar items.
namespace DevExpress.XtraBars
{
    public abstract class PopupMenuBase : PopupControl
    {
        public BarItemLinkCollection ItemLinks { get; }

        protected PopupMenuBase() { ItemLinks = new BarItemLinkCollection(() => Manager); }
    }
}
