// Stand-in for DevExpress (not served): a TreeList column bound to a field name.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 100;
        internal int Left { get; set; }
    }
}
