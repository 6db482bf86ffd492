// Stand-in for DevExpress (not served): how a TreeList highlights and selects nodes.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; }
        public bool MultiSelect { get; set; }
        public TreeListMultiSelectMode MultiSelectMode { get; set; }
    }
}
