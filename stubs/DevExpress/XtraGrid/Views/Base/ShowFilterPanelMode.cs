// Stand-in for DevExpress (not served): when a grid view shows its filter panel (never, here).
namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
}
