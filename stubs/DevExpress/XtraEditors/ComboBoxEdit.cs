// Stand-in for DevExpress (not served): a text editor with a drop-down list of entries (a WinForms
// ListBox in the drop-down). The value is the entry picked (for ComboBoxItems, their Value);
// with a TextEditStyle other than Standard only listed entries can be picked. Up/Down step
// through the entries.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : PopupBaseEdit
    {
        private int lastIndex = -1;
        private ListBox list;

        public ComboBoxEdit()
        {
            KeyDown += (s, e) =>
            {
                if (e.Handled || e.Alt || IsPopupOpen || ReadOnly) return;
                if (e.KeyCode == Keys.Down && SelectedIndex < Properties.Items.Count - 1) { SelectedIndex++; e.Handled = true; }
                else if (e.KeyCode == Keys.Up && SelectedIndex > 0) { SelectedIndex--; e.Handled = true; }
            };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public int SelectedIndex
        {
            // A string value also finds an entry whose value prints as that string (the value "5"
            // finds an entry 5), which a plain IndexOf of the value in DevExpress would not find.
            get => Properties.Items.IndexOfValue(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? ComboBoxItemCollection.ValueOf(Properties.Items[value]) : null;
        }

        public object SelectedItem
        {
            get => SelectedIndex >= 0 ? Properties.Items[SelectedIndex] : null;
            set => EditValue = ComboBoxItemCollection.ValueOf(value);
        }

        protected override string EditText(object value) => Properties.Items.IndexOfValue(value) >= 0 ? Properties.GetDisplayText(value) : base.EditText(value);

        /// <summary>Typed text that names an entry stands for that entry.</summary>
        protected override bool ParseText(string text, out object value)
        {
            for (int i = 0; i < Properties.Items.Count; i++)
                if (Properties.Items[i].ToString() == text) { value = ComboBoxItemCollection.ValueOf(Properties.Items[i]); return true; }
            return base.ParseText(text, out value);
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int index = SelectedIndex;
            if (index == lastIndex) return;
            lastIndex = index;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override Control CreatePopupControl()
        {
            list = new ListBox { IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            list.Click += (s, e) => { if (list.SelectedIndex >= 0) ClosePopup(PopupCloseMode.Normal, ComboBoxItemCollection.ValueOf(list.SelectedItem), true); };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ClosePopup(); };
            return list;
        }

        protected override void OnPopupOpening()
        {
            list.Items.Clear();
            foreach (var item in Properties.Items) list.Items.Add(item);
            list.SelectedIndex = SelectedIndex;
        }

        protected override System.Drawing.Size DefaultPopupSize
            => new System.Drawing.Size(Width, Math.Max(1, Math.Min(Properties.Items.Count, Properties.DropDownRows)) * (Font.Height + 2) + 4);

        protected override bool PopupValue(out object value)
        {
            value = list != null && list.SelectedIndex >= 0 ? ComboBoxItemCollection.ValueOf(list.SelectedItem) : null;
            return list != null && list.SelectedIndex >= 0;
        }
    }
}
