// Stand-in for DevExpress (not served): a bar item holding an editor (its settings in Edit) and
// the value typed into it.
using System;
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarEditItem : BarItem
    {
        private object editValue;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; }
        public Size Size { get; set; }

        public object EditValue
        {
            get => editValue;
            set { if (Equals(editValue, value)) return; editValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler EditValueChanged;
    }
}
