// Stand-in for DevExpress (not served): a text editor with buttons beside the text (WinForms
// buttons docked left or right of the box). A click raises the button's Click and ButtonClick.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        private readonly List<Button> buttonControls = new List<Button>();

        public ButtonEdit() { BuildButtons(); }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;

        protected override bool TextLocked => base.Properties is RepositoryItemButtonEdit p && p.TextEditStyle != TextEditStyles.Standard;

        protected internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (buttonControls != null) BuildButtons();
        }

        /// <summary>Clicks the given button, as the user would.</summary>
        public void PerformClick(EditorButton button)
        {
            if (button == null || !button.Enabled) return;
            button.RaiseClick(this);
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
            OnButtonPressed(button);
        }

        /// <summary>What the editor itself does on a button (popup editors open their popup).</summary>
        protected virtual void OnButtonPressed(EditorButton button) { }

        private void BuildButtons()
        {
            if (!(base.Properties is RepositoryItemButtonEdit p)) return;
            foreach (var b in buttonControls) { Controls.Remove(b); b.Dispose(); }
            buttonControls.Clear();
            foreach (var button in p.Buttons)
            {
                if (!button.Visible) continue;
                var current = button;
                var control = new Button
                {
                    Dock = button.IsLeft ? DockStyle.Left : DockStyle.Right,
                    Width = button.Width > 0 ? button.Width : button.Image != null ? button.Image.Width + 8 : 22,
                    Image = button.Image,
                    Text = button.Image == null ? button.Sign() : "",
                    Enabled = button.Enabled,
                    TabStop = false,
                    FlatStyle = FlatStyle.Flat,
                    Tag = button,
                };
                control.FlatAppearance.BorderSize = 0;
                control.Click += (s, e) => PerformClick(current);
                buttonControls.Add(control);
                Controls.Add(control);
            }
            Editor.BringToFront();
        }
    }
}
