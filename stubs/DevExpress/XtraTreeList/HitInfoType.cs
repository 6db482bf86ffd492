// Stand-in for DevExpress (not served): kinds of TreeList hit.
namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Column, Cell }
}
