// Stand-in for DevExpress (not served): single-line text editor on a WinForms TextBox. The value
// follows the typing (through the mask, when one is set); when the editor is left, a text the
// mask does not accept goes back to the last value. While the value is empty a grey prompt
// (NullValuePrompt / NullText) lies over the box, as a label inside it.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        private bool showing;
        /// <summary>
        /// The prompt is a child Label laid over the text box, where DevExpress paints it. A click
        /// on the label is passed on as focus to the box.
        /// </summary>
        private readonly Label prompt = new Label { ForeColor = Color.Gray, AutoSize = false, Visible = false };
        private readonly PictureBox contextImage = new PictureBox { Dock = DockStyle.Left, SizeMode = PictureBoxSizeMode.CenterImage, Visible = false };

        public TextEdit()
        {
            Box.TextChanged += (s, e) => OnBoxTextChanged();
            Box.KeyPress += (s, e) => { if (!e.Handled && Properties.Mask.Active && !Properties.Mask.AcceptChar(Box.Text, Box.SelectionStart, Box.SelectionLength, e.KeyChar)) e.Handled = true; };
            Box.Enter += (s, e) => { ShowValue(); UpdatePrompt(); };
            Box.Leave += (s, e) => { ShowValue(); UpdatePrompt(); };
            prompt.Click += (s, e) => Box.Focus();
            Box.Resize += (s, e) => UpdatePrompt();
            Box.Controls.Add(prompt);
            Controls.Add(contextImage);
            Box.BringToFront();
            OnPropertiesChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        protected override Control CreateEditor() => new TextBox();

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        /// <summary>The inner text box.</summary>
        internal TextBox Box => (TextBox)Editor;

        public override string Text { get => Box.Text; set => EditValue = value; }
        public int SelectionStart { get => Box.SelectionStart; set => Box.SelectionStart = value; }
        public int SelectionLength { get => Box.SelectionLength; set => Box.SelectionLength = value; }
        public void SelectAll() => Box.SelectAll();

        /// <summary>The text while editing: the mask's form, else the value's own text.</summary>
        protected virtual string EditText(object value)
        {
            var mask = Properties.Mask;
            if (mask.Active && mask.MaskType != Mask.MaskType.RegEx && mask.MaskType != Mask.MaskType.Regular) return mask.Format(value);
            if (!string.IsNullOrEmpty(Properties.EditFormat.FormatString)) return Properties.EditFormat.GetDisplayText(value);
            return value == null || value is DBNull ? "" : Convert.ToString(value);
        }

        /// <summary>The typed text as a value; false while it is no valid entry.</summary>
        protected virtual bool ParseText(string text, out object value)
        {
            if (Properties.Mask.Active) return Properties.Mask.TryParse(text, out value);
            value = text;
            return true;
        }

        protected override void ShowValue()
        {
            if (Box == null) return;
            var text = Box.Focused ? EditText(EditValue) : Properties.GetDisplayText(EditValue);
            if (Box.Text != text)
            {
                showing = true;
                try { Box.Text = text; Box.SelectionStart = text.Length; } finally { showing = false; }
            }
            UpdatePrompt();
        }

        private void OnBoxTextChanged()
        {
            if (showing) return;
            if (Properties.Mask.Active && Properties.Mask.MaskType == Mask.MaskType.Simple)
            {
                Properties.Mask.TryParse(Box.Text, out var raw);
                var formatted = Properties.Mask.Format(raw);
                if (formatted != Box.Text)
                {
                    showing = true;
                    try { Box.Text = formatted; Box.SelectionStart = formatted.Length; } finally { showing = false; }
                }
            }
            bool changed = ParseText(Box.Text, out var value) && SetEditValue(value, false);
            UpdatePrompt();
            if (!changed) OnTextChanged(EventArgs.Empty);
        }

        protected internal override void OnPropertiesChanged()
        {
            if (Box == null || !(base.Properties is RepositoryItemTextEdit p)) return;
            // A MaxLength of 0 limits the box to 32767 characters, the WinForms TextBox default,
            // while in DevExpress 0 means no limit.
            Box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            Box.PasswordChar = p.PasswordChar;
            Box.UseSystemPasswordChar = p.UseSystemPasswordChar;
            Box.CharacterCasing = p.CharacterCasing;
            Box.ReadOnly = p.ReadOnly || TextLocked;
            contextImage.Image = p.ContextImage;
            contextImage.Width = (p.ContextImage?.Width ?? 0) + 4;
            contextImage.Visible = p.ContextImage != null;
            base.OnPropertiesChanged();
            prompt.Font = Font;
        }

        /// <summary>Whether the box refuses typing (a pick-only editor).</summary>
        protected virtual bool TextLocked => false;

        private void UpdatePrompt()
        {
            var p = Properties;
            bool empty = EditValue == null || EditValue is DBNull || (p.NullValuePromptShowForEmptyValue && Box.Text.Length == 0);
            string text = Box.Text.Length > 0 ? "" : empty && p.NullValuePrompt.Length > 0 && (!Box.Focused || p.ShowNullValuePromptWhenFocused) ? p.NullValuePrompt
                : (EditValue == null || EditValue is DBNull) && !Box.Focused ? p.NullText : "";
            prompt.Text = text;
            prompt.Visible = text.Length > 0;
            if (prompt.Visible)
            {
                prompt.Bounds = new Rectangle(1, 1, Math.Max(0, Box.Width - 6), Math.Max(0, Box.Height - 6));
                prompt.BackColor = Box.BackColor;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent) { base.OnLayout(levent); if (Box != null) UpdatePrompt(); }
    }
}
