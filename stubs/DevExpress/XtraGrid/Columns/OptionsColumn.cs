// Stand-in for DevExpress (not served): what the user may do with a grid column.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public DefaultBoolean AllowMerge { get; set; }
        public DefaultBoolean AllowSort { get; set; }
    }
}
