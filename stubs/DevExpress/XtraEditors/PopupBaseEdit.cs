// Stand-in for DevExpress (not served): an editor with a drop-down. The drop-down is a borderless
// WinForms form (PopupWindow, made once and reused) holding what CreatePopupControl gives. It
// opens on the combo button, Alt+Down or F4 (BeforePopup, then Popup); it closes unchanged on
// Escape or when it loses focus, or with a value the user picked: CloseUp may change or refuse
// that value, Closed follows.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PopupBaseEdit : ButtonEdit, IPopupControl
    {
        private Form popup;
        private bool open;

        public PopupBaseEdit()
        {
            KeyDown += (s, e) =>
            {
                if (e.Handled) return;
                if ((e.Alt && e.KeyCode == Keys.Down) || e.KeyCode == Keys.F4) { ShowPopup(); e.Handled = true; }
            };
            Box.Click += (s, e) => { if (TextLocked) ShowPopup(); };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        public event EventHandler BeforePopup;
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;

        public bool IsPopupOpen => open;

        /// <summary>The drop-down window (made on first use).</summary>
        public Control PopupWindow => popup ?? (popup = CreatePopupWindow());

        protected override void OnButtonPressed(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
        }

        /// <summary>The control the drop-down shows; null: the editor has no drop-down.</summary>
        protected virtual Control CreatePopupControl() => null;

        /// <summary>Brings the drop-down's content up to date before it opens.</summary>
        protected virtual void OnPopupOpening() { }

        /// <summary>Size of the drop-down when PopupFormSize is not set.</summary>
        protected virtual Size DefaultPopupSize => new Size(Math.Max(Width, 200), 200);

        private Form CreatePopupWindow()
        {
            var form = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, KeyPreview = true };
            var content = CreatePopupControl();
            if (content != null) { content.Dock = DockStyle.Fill; form.Controls.Add(content); }
            form.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) { CancelPopup(); e.Handled = true; } };
            form.Deactivate += (s, e) => { if (open) CancelPopup(); };
            return form;
        }

        public void ShowPopup()
        {
            if (open || !Enabled || !Properties.ShowDropDown || (ReadOnly && Properties.AllowDropDownWhenReadOnly != DefaultBoolean.True)) return;
            var form = (Form)PopupWindow;
            if (form.Controls.Count == 0) return;
            Properties.AppearanceDropDown.ApplyTo(form.Controls[0]);
            form.Size = Properties.PopupFormSize.IsEmpty ? DefaultPopupSize : Properties.PopupFormSize;
            OnPopupOpening();
            BeforePopup?.Invoke(this, EventArgs.Empty);
            form.Location = PointToScreen(new Point(0, Height));
            open = true;
            form.Show(FindForm());
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
            form.Controls[0].Focus();
        }

        /// <summary>Closes the drop-down with the value it holds now (the row or date picked).</summary>
        public void ClosePopup() { if (PopupValue(out var v)) ClosePopup(PopupCloseMode.Normal, v, true); else ClosePopup(PopupCloseMode.Normal, EditValue, false); }

        /// <summary>Closes the drop-down leaving the value as it was.</summary>
        public void CancelPopup() => ClosePopup(PopupCloseMode.Cancel, EditValue, false);

        /// <summary>Closes the drop-down with a value; CloseUp handlers may change or refuse it.</summary>
        protected void ClosePopup(PopupCloseMode mode, object value, bool accept)
        {
            if (!open) return;
            open = false;
            popup.Hide();
            var e = new CloseUpEventArgs(value, accept, mode);
            CloseUp?.Invoke(this, e);
            Properties.RaiseCloseUp(this, e);
            if (e.AcceptValue) { var before = EditValue; EditValue = e.Value; if (!Equals(before, EditValue)) IsModified = true; }
            Closed?.Invoke(this, new ClosedEventArgs(mode));
            if (CanFocus) Box.Focus();
        }

        /// <summary>The value the open drop-down holds now; false when it holds none.</summary>
        protected virtual bool PopupValue(out object value) { value = null; return false; }

        protected override void Dispose(bool disposing) { if (disposing) popup?.Dispose(); base.Dispose(disposing); }
    }
}
