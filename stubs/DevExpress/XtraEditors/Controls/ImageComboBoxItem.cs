// Stand-in for DevExpress (not served): a combo entry showing Description and standing for Value.
namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem : ComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public string Description { get; set; }
        public override string ToString() => Description ?? base.ToString();
    }
}
