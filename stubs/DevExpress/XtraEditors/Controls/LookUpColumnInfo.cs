// Stand-in for DevExpress (not served): a column of a lookup's drop-down list (field and caption).
namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
    }
}
