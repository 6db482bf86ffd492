// Stand-in for DevExpress (not served): the ribbon's quick access tool bar (not shown here; its
// customize entry is a setting only).
namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
    }
}
