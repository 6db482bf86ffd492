// Stand-in for DevExpress (not served): the find panel of a TreeList (not shown here).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }
}
