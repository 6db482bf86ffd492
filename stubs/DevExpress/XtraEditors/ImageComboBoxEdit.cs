// Stand-in for DevExpress (not served): a combo editor whose entries show a description and
// stand for a value (EditValue is the value, the box shows the description).
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
    }
}
