// Stand-in for DevExpress (not served): the filtering a TreeList column offers.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }
}
