// Stand-in for DevExpress (not served): the settings of a RadioGroup: its choices and how many
// columns they are laid out in.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private int columns;

        public RepositoryItemRadioGroup()
        {
            AutoHeight = false;
            Items.Changed += (s, e) => OnPropertiesChanged();
        }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get => columns; set { columns = value; OnPropertiesChanged(); } }

        protected override string FormatValue(object editValue)
        {
            foreach (var item in Items) if (Equals(item.Value, editValue)) return item.Description;
            return base.FormatValue(editValue);
        }
    }
}
