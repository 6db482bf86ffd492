// Stand-in for DevExpress (not served): how a layout group places its items (Table: in the cells
// of its column and row definitions).
namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutMode { Regular, Flow, Table }
}
