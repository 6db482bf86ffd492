// Stand-in for DevExpress (not served): how a bar item is drawn in a ribbon group (Large: image
// above the caption).
namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonItemStyles { Default, Large }
}
