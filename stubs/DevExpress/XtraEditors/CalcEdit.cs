// Stand-in for DevExpress (not served): a number editor; a typed value is a decimal, a value set
// from code keeps its type (a bound double stays a double). The calculator
// drop-down of the original is left out: the number is typed.
using System;
using System.Globalization;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CalcEdit : PopupBaseEdit
    {
        public CalcEdit() { EditValue = 0m; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCalcEdit();
        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;

        public decimal Value { get => EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); set => EditValue = value; }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value is string s ? (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var n) ? (object)n : null) : value;
        }

        protected override bool ParseText(string text, out object value)
        {
            if (!base.ParseText(text, out value)) return false;
            if (value is string s)
            {
                if (s.Trim().Length == 0) { value = null; return true; }
                if (!decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var n)) return false;
                value = Properties.IsFloatValue ? n : decimal.Round(n);
            }
            return true;
        }
    }
}
