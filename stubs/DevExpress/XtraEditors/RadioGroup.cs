// Stand-in for DevExpress (not served): a group of radio buttons (WinForms RadioButtons laid in
// Properties.Columns columns, row by row). The value is the Value of the choice picked; choices
// without a value are told apart by SelectedIndex.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class RadioGroup : BaseEdit
    {
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private int selectedIndex = -1;
        private bool showing;

        public RadioGroup() { Size = new Size(200, 30); Build(); }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRadioGroup();
        protected override Control CreateEditor() => new Panel();
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (value < -1 || value >= Properties.Items.Count || value == selectedIndex) return;
                selectedIndex = value;
                if (!SetEditValue(value >= 0 ? Properties.Items[value].Value : null, true)) ShowValue();
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override object EditValue
        {
            get => base.EditValue;
            set
            {
                int index = Properties.Items.Count == 0 ? -1 : FindIndex(value);
                if (index != selectedIndex) { selectedIndex = index; base.EditValue = value; SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
                else base.EditValue = value;
            }
        }

        private int FindIndex(object value)
        {
            for (int i = 0; i < Properties.Items.Count; i++) if (Equals(Properties.Items[i].Value, value)) return i;
            return -1;
        }

        protected internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            // Buttons are rebuilt only when the item count changes, so a changed description or
            // Enabled flag is not shown here, while DevExpress redraws the group on any item
            // change.
            if (buttons != null && base.Properties is RepositoryItemRadioGroup p && p.Items.Count != buttons.Count) Build();
        }

        protected override void ShowValue()
        {
            if (buttons == null) return;
            showing = true;
            try { for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == selectedIndex; } finally { showing = false; }
        }

        private void Build()
        {
            var panel = (Panel)Editor;
            panel.Controls.Clear();
            buttons.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var b = new RadioButton { Text = Properties.Items[i].Description, Enabled = Properties.Items[i].Enabled, AutoCheck = true };
                b.CheckedChanged += (s, e) => { if (!showing && b.Checked) SelectedIndex = index; };
                buttons.Add(b);
                panel.Controls.Add(b);
            }
            PlaceButtons();
            ShowValue();
        }

        private void PlaceButtons()
        {
            if (buttons.Count == 0) return;
            int columns = Properties.Columns > 0 ? Properties.Columns : buttons.Count;
            int rows = (buttons.Count + columns - 1) / columns;
            var area = Editor.ClientSize;
            int w = Math.Max(1, area.Width / columns), h = Math.Max(Font.Height + 6, area.Height / Math.Max(1, rows));
            for (int i = 0; i < buttons.Count; i++) buttons[i].Bounds = new Rectangle((i % columns) * w, (i / columns) * h, w, h);
        }

        protected override void OnLayout(LayoutEventArgs levent) { base.OnLayout(levent); if (buttons != null) PlaceButtons(); }
    }
}
