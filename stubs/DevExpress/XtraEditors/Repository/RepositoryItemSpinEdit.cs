// Stand-in for DevExpress (not served): the settings of a SpinEdit: the range (MinValue =
// MaxValue means none), the step, and whether fractions are allowed.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit()
        {
            Buttons.Clear();
            Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.SpinDown));
            Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.SpinUp));
        }

        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        public bool IsFloatValue { get; set; } = true;

        /// <summary>The value kept within the range and, without fractions, rounded.</summary>
        internal decimal Fit(decimal value)
        {
            if (!IsFloatValue) value = decimal.Round(value);
            if (MinValue != MaxValue) value = value < MinValue ? MinValue : value > MaxValue ? MaxValue : value;
            return value;
        }
    }
}
