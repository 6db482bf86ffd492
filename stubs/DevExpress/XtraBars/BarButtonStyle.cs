// Stand-in for DevExpress (not served): plain, check (stays down) or drop-down bar buttons.
namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
}
