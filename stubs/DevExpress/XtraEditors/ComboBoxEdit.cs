// Stand-in for DevExpress (not served): drop-down list editor on WinForms' ComboBox.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox
    {
        public RepositoryItemComboBox Properties { get; }

        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }

        public object EditValue { get => SelectedItem ?? (object)Text; set { SelectedItem = value; if (SelectedItem == null) Text = value?.ToString(); } }
    }
}
