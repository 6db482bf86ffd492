// Stand-in for DevExpress (not served): the filtering a grid column offers.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public DefaultBoolean AllowFilterModeChanging { get; set; }
    }
}
