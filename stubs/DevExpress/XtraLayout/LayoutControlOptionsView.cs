// Stand-in for DevExpress (not served): view options of a LayoutControl.
namespace DevExpress.XtraLayout
{
    public class LayoutControlOptionsView
    {
        public bool EnableIndentsInGroupsWithoutBorders { get; set; } = true;
    }
}
