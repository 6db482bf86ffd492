// Stand-in for DevExpress (not served): the settings of a CheckEdit: its caption and the values
// that stand for checked and unchecked. In a grid column it shows a check box.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;

        internal bool IsChecked(object value) => Equals(value, ValueChecked) || (value is bool b && b && Equals(ValueChecked, true));
    }
}
