// Stand-in for DevExpress (not served): an entry of a combo box list holding a value.
namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItem
    {
        public object Value { get; set; }
        public override string ToString() => Value?.ToString() ?? "";
    }
}
