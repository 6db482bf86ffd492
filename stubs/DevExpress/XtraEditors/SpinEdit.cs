// Stand-in for DevExpress (not served): a number editor with spin buttons; the value is a decimal
// kept within the range of its Properties.
using System;
using System.Globalization;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : BaseSpinEdit
    {
        public SpinEdit() { EditValue = 0m; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        public decimal Value { get => EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); set => EditValue = value; }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value == null || value is DBNull ? value : value is string s && s.Trim().Length == 0 ? null : (object)Properties.Fit(Convert.ToDecimal(value, CultureInfo.CurrentCulture));
        }

        protected override bool ParseText(string text, out object value)
        {
            if (!base.ParseText(text, out value)) return false;
            if (value == null || value is string s && s.Trim().Length == 0) { value = null; return true; }
            if (value is string t) { if (!decimal.TryParse(t, NumberStyles.Any, CultureInfo.CurrentCulture, out var n)) return false; value = n; }
            value = Properties.Fit(Convert.ToDecimal(value));
            return true;
        }

        protected override void Spin(bool up) => Value = Value + (up ? Properties.Increment : -Properties.Increment);
    }
}
