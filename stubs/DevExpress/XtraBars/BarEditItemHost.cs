// Stand-in for DevExpress (not served): how a ribbon or status bar shows a BarEditItem: its
// caption, then its editor: a drop-down list for a lookup (the rows of its DataSource shown by
// its columns, else by DisplayMember; picking one sets the item's EditValue to the row's
// ValueMember), else a text box showing the value as its editor settings format it. The editor
// follows the item's EditValue.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraBars
{
    internal class BarEditItemHost : Control
    {
        private readonly BarEditItem item;
        private readonly Label caption = new Label { AutoSize = true };
        private readonly Control editor;
        private object[] bound;

        public BarEditItemHost(BarEditItem item, Font font)
        {
            this.item = item;
            if (font != null) Font = font;
            caption.Text = item.Caption;
            if (item.Edit is RepositoryItemLookUpEdit)
            {
                var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                box.DropDown += (s, e) => Bind();
                box.SelectionChangeCommitted += (s, e) => item.EditValue = box.SelectedIndex < 0 ? null : Lookup.ValueOf(bound[box.SelectedIndex]);
                editor = box;
            }
            else editor = new TextBox { ReadOnly = true };
            editor.Width = item.EditWidth > 0 ? item.EditWidth : 100;
            Controls.Add(caption);
            Controls.Add(editor);
            item.EditValueChanged += OnEditValueChanged;
            ShowValue();
            LayoutParts();
        }

        private RepositoryItemLookUpEdit Lookup => (RepositoryItemLookUpEdit)item.Edit;

        private void OnEditValueChanged(object sender, EventArgs e) => ShowValue();

        /// <summary>Fills the list again when the rows of the data source changed.</summary>
        private void Bind()
        {
            var rows = (Lookup.DataSource as IEnumerable)?.Cast<object>().ToArray() ?? new object[0];
            if (bound != null && rows.SequenceEqual(bound)) return;
            bound = rows;
            var box = (ComboBox)editor;
            box.Items.Clear();
            foreach (var row in rows)
                box.Items.Add(Lookup.Columns.Count == 0 ? Lookup.GetDisplayText(Lookup.ValueOf(row))
                    : string.Join("  ", Lookup.Columns.Select(c => Convert.ToString(ColumnView.ReadField(row, c.FieldName)))));
        }

        private void ShowValue()
        {
            if (editor is ComboBox box)
            {
                Bind();
                box.SelectedIndex = Array.FindIndex(bound, r => Equals(Lookup.ValueOf(r), item.EditValue));
            }
            else editor.Text = item.Edit != null ? item.Edit.GetDisplayText(item.EditValue) : Convert.ToString(item.EditValue);
        }

        /// <summary>Brings caption, state and look in line with the item.</summary>
        public void UpdateFromItem()
        {
            if (caption.Text != item.Caption) { caption.Text = item.Caption; LayoutParts(); }
            var look = item.Edit == null ? null : item.Enabled ? item.Edit.Appearance : item.Edit.AppearanceDisabled;
            if (editor is TextBox text)
            {
                if (look != null && look.Options.UseForeColor && text.ForeColor != look.ForeColor) text.ForeColor = look.ForeColor;
            }
            else if (editor.Enabled != item.Enabled) editor.Enabled = item.Enabled;
        }

        private void LayoutParts()
        {
            int height = Math.Max(caption.PreferredHeight, editor.Height);
            caption.Location = new Point(0, (height - caption.PreferredHeight) / 2);
            int x = caption.Text.Length > 0 ? caption.PreferredWidth + 4 : 0;
            editor.Location = new Point(x, (height - editor.Height) / 2);
            Size = new Size(x + editor.Width, height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) item.EditValueChanged -= OnEditValueChanged;
            base.Dispose(disposing);
        }
    }
}
