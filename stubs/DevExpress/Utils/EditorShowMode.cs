// Stand-in for DevExpress (not served): when a grid cell opens its editor.
namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
}
