// Stand-in for DevExpress (not served): when a TreeList shows its filter panel (never, here).
namespace DevExpress.XtraTreeList
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
}
