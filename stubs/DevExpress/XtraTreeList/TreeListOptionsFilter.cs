// Stand-in for DevExpress (not served): the filter menus of a TreeList (none are shown here).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public DevExpress.XtraEditors.FilterEditorViewMode DefaultFilterEditorView { get; set; }
    }
}
