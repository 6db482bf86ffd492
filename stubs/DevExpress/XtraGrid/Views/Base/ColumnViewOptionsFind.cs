// Stand-in for DevExpress (not served): the find panel of a view (text searched with ApplyFindFilter).
namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnViewOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }
}
