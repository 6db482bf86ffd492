// Stand-in for DevExpress (not served): how rows of a grid view are selected and highlighted.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsSelection
    {
        private readonly GridView view;
        internal GridOptionsSelection(GridView view) { this.view = view; }

        private bool multiSelect;
        private GridMultiSelectMode multiSelectMode;

        public bool MultiSelect { get => multiSelect; set { multiSelect = value; view.ApplyOptions(); } }
        /// <summary>
        /// Here CheckBoxRowSelect adds the check column even with MultiSelect off, whereas
        /// DevExpress needs MultiSelect on.
        /// </summary>
        public GridMultiSelectMode MultiSelectMode { get => multiSelectMode; set { multiSelectMode = value; view.ApplyOptions(); } }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; } = true;
        public int CheckBoxSelectorColumnWidth { get; set; } = 25;
    }
}
