// Stand-in for DevExpress (not served): how a filter editor shows its conditions.
namespace DevExpress.XtraEditors
{
    public enum FilterEditorViewMode { Visual, Text, VisualAndText, TextAndVisual }
}
