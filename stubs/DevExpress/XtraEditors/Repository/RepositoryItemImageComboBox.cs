// Stand-in for DevExpress (not served): the settings of an ImageComboBoxEdit: entries that show a
// description and stand for a value.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        protected override ComboBoxItemCollection CreateItems() => new ImageComboBoxItemCollection();

        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
    }
}
