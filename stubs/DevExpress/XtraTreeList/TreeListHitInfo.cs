// Stand-in for DevExpress (not served): what lies under a point of a TreeList.
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType type, TreeListColumn column, TreeListNode node) { HitInfoType = type; Column = column; Node = node; }

        public HitInfoType HitInfoType { get; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
    }
}
