// Stand-in for DevExpress (not served): the settings of a ComboBoxEdit; Items are the box's items.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox
    {
        private readonly ComboBox box;
        internal RepositoryItemComboBox(ComboBox box) { this.box = box; }

        public ComboBox.ObjectCollection Items => box.Items;
    }
}
