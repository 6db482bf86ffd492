// Stand-in for DevExpress (not served): the settings of a ComboBoxEdit: its list of entries.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox()
        {
            Items = CreateItems();
            Items.Changed += (s, e) => OnPropertiesChanged();
        }

        protected virtual ComboBoxItemCollection CreateItems() => new ComboBoxItemCollection();

        public ComboBoxItemCollection Items { get; }
        public int DropDownRows { get; set; } = 7;

        /// <summary>The entry standing for the value is shown by its own text.</summary>
        protected override string FormatValue(object editValue)
        {
            int i = Items.IndexOfValue(editValue);
            return i >= 0 ? Items[i].ToString() : base.FormatValue(editValue);
        }
    }
}
