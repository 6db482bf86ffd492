// Stand-in for DevExpress (not served): whether a layout item is shown.
namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}
