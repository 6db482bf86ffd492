// Stand-in for DevExpress (not served): handler of CustomDisplayText (the text shown for a value).
namespace DevExpress.XtraEditors.Controls
{
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}
