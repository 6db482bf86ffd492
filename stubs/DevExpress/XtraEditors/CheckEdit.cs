// Stand-in for DevExpress (not served): a check box editor (a WinForms CheckBox); the value is
// ValueChecked / ValueUnchecked (true / false to start with); Text is the caption beside the box.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : BaseEdit
    {
        private bool showing;

        public CheckEdit()
        {
            Box.CheckedChanged += (s, e) => { if (!showing) SetEditValue(Box.Checked ? Properties.ValueChecked : Properties.ValueUnchecked, false); };
            EditValue = Properties.ValueUnchecked;
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        protected override Control CreateEditor() => new CheckBox { AutoSize = false };
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        private CheckBox Box => (CheckBox)Editor;

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public bool Checked { get => Properties.IsChecked(EditValue); set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; }
        /// <summary>
        /// Only Checked and Unchecked exist in this stub, so setting Indeterminate gives Unchecked;
        /// DevExpress has a grayed third state when AllowGrayed is on.
        /// </summary>
        public CheckState CheckState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }

        /// <summary>The caption beside the box.</summary>
        public override string Text { get => Box.Text; set { Box.Text = value; Properties.Caption = value; } }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value is bool b ? (b ? Properties.ValueChecked : Properties.ValueUnchecked) : value;
        }

        protected override void ShowValue()
        {
            if (Box == null) return;
            showing = true;
            try { Box.Checked = Checked; Box.Enabled = !ReadOnly; } finally { showing = false; }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override int AutoHeightValue => Math.Max(Font.Height + 6, 20);
    }
}
