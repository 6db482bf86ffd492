// Stand-in for DevExpress (not served): the filter menus of a grid view (none are shown here).
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowMultiSelectInCheckedFilterPopup { get; set; } = true;
        public bool FilterEditorUseMenuForOperandsAndOperators { get; set; } = true;
        public bool ShowAllTableValuesInCheckedFilterPopup { get; set; } = true;
        public DevExpress.XtraEditors.FilterEditorViewMode DefaultFilterEditorView { get; set; }
    }
}
