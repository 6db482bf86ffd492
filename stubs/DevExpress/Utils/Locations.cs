// Stand-in for DevExpress (not served): where a layout item's caption sits beside its control.
namespace DevExpress.Utils
{
    public enum Locations { Default, Left, Top, Right, Bottom }
}
