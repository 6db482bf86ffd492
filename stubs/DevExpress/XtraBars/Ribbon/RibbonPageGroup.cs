// Stand-in for DevExpress (not served): a captioned group of bar items on a ribbon page.
namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroup
    {
        public string Text { get; set; } = "";
        public bool ShowCaptionButton { get; set; } = true;
        public bool AllowTextClipping { get; set; } = true;
        public bool Visible { get; set; } = true;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }
}
