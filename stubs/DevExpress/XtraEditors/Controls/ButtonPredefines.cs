// Stand-in for DevExpress (not served): the kinds of editor button (each draws its own sign).
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Glyph, Plus, Minus, Delete, Close, Clear, Search, Combo, DropDown, SpinUp, SpinDown, OK, Undo, Redo, Left, Right, Up, Down }
}
