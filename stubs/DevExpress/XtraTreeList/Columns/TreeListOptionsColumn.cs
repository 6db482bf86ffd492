// Stand-in for DevExpress (not served): what the user may do with a TreeList column.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
    }
}
