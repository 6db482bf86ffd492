// Stand-in for DevExpress (not served): how a popup editor was closed.
namespace DevExpress.XtraEditors
{
    public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }
}
