// Stand-in for DevExpress (not served): a time-of-day editor; the value is a DateTime (today's
// date with the time typed); the spin buttons step it by a minute.
using System;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TimeEdit : BaseSpinEdit
    {
        public TimeEdit() { EditValue = DateTime.Today; }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTimeEdit();
        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;

        public DateTime Time { get => EditValue is DateTime d ? d : EditValue is TimeSpan t ? DateTime.Today + t : DateTime.MinValue; set => EditValue = value; }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value is TimeSpan t ? DateTime.Today + t : value is string s ? (DateTime.TryParse(s, out var d) ? (object)d : null) : value;
        }

        protected override void Spin(bool up) => Time = Time.AddMinutes(up ? 1 : -1);
    }
}
