// Stand-in for DevExpress (not served): a page (tab) of the ribbon and its groups.
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPage
    {
        public string Text { get; set; } = "";
        public Image Image { get; set; }
        public bool Visible { get; set; } = true;
        public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
    }
}
