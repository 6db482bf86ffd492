// Stand-in for DevExpress (not served): when an editor raises EditValueChanged for the user's
// changes: at once, or once the user pauses.
namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode { Default, Buffered }
}
