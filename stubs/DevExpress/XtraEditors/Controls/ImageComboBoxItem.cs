// Stand-in for DevExpress (not served): a combo entry showing Description and standing for Value.
namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem : ComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description ?? base.ToString();
    }
}
