// Stand-in for DevExpress (not served): a date editor: typed text (through its mask) or a date
// picked in a WinForms MonthCalendar in the drop-down. The value is a DateTime, or null.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : PopupBaseEdit
    {
        private MonthCalendar calendar;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        public event EventHandler DateTimeChanged;

        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value is string s ? (TryDate(s, out var d) ? (object)d : null) : value is DateTime dt && dt == DateTime.MinValue ? null : value;
        }

        protected override bool ParseText(string text, out object value)
        {
            if (!base.ParseText(text, out value)) return false;
            if (value is string s) { if (s.Trim().Length == 0) { value = null; return true; } if (!TryDate(s, out var d)) return false; value = d; }
            return !(value is DateTime dt) || InRange(dt);
        }

        private bool InRange(DateTime d) => (Properties.MinValue == DateTime.MinValue || d >= Properties.MinValue) && (Properties.MaxValue == DateTime.MinValue || d <= Properties.MaxValue);

        private static bool TryDate(string s, out DateTime d) => DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d);

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            DateTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override Control CreatePopupControl()
        {
            calendar = new MonthCalendar { MaxSelectionCount = 1 };
            calendar.DateSelected += (s, e) => ClosePopup(PopupCloseMode.Normal, KeepTime(e.Start), true);
            return calendar;
        }

        protected override void OnPopupOpening()
        {
            if (Properties.MinValue != DateTime.MinValue) calendar.MinDate = Properties.MinValue;
            if (Properties.MaxValue != DateTime.MinValue) calendar.MaxDate = Properties.MaxValue;
            calendar.SetDate(EditValue is DateTime d ? d : DateTime.Today);
        }

        protected override System.Drawing.Size DefaultPopupSize => new System.Drawing.Size(230, 170);

        protected override bool PopupValue(out object value)
        {
            value = calendar != null ? (object)KeepTime(calendar.SelectionStart) : null;
            return calendar != null;
        }

        /// <summary>A picked day keeps the time of day the value had.</summary>
        private DateTime KeepTime(DateTime day) => EditValue is DateTime d ? day.Date + d.TimeOfDay : day.Date;
    }
}
