// Stand-in for DevExpress (not served): handler of an editor button click (ButtonClick).
namespace DevExpress.XtraEditors.Controls
{
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
