// Stand-in for DevExpress (not served): whether a DropDownButton shows its arrow part.
namespace DevExpress.XtraEditors
{
    public enum DropDownArrowStyle { Default, Show, SplitButton, Hide }
}
