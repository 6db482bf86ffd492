// Stand-in for DevExpress (not served): handler of EditValueChanging (an editor value about to change).
namespace DevExpress.XtraEditors.Controls
{
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}
