// Stand-in for DevExpress (not served): handler of PopupBaseEdit.Closed.
namespace DevExpress.XtraEditors.Controls
{
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
}
