// Stand-in for DevExpress (not served): one choice of a RadioGroup (caption + value).
namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
    }
}
