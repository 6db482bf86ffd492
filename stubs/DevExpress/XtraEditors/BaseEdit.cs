// Stand-in for DevExpress (not served): the base of the editors. An editor is a WinForms control
// that hosts an inner WinForms control (text box, check box, ...) and keeps a value (EditValue)
// and its settings (Properties). Keys, mouse and focus of the inner control are raised on the
// editor itself, as DevExpress editors raise them. With Buffered firing, EditValueChanged follows
// the user's changes once typing pauses (or the editor loses the focus).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class BaseEdit : Control, ISupportLookAndFeel
    {
        private object editValue;
        private BorderStyles borderStyle;
        private bool userChange;
        private Timer buffer;

        public BaseEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Properties = CreateRepositoryItem();
            Properties.OwnerEdit = this;
            Editor = CreateEditor();
            if (Editor != null)
            {
                Editor.Dock = DockStyle.Fill;
                Controls.Add(Editor);
                Hook(Editor);
                // Mono's text box takes its own height when its window is made: dock it again.
                Editor.HandleCreated += (s, e) => { if (IsHandleCreated) BeginInvoke(new MethodInvoker(PerformLayout)); };
            }
            Size = new Size(100, 20);
        }

        /// <summary>The WinForms control that does the editing inside this editor.</summary>
        protected internal Control Editor { get; }

        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();
        protected virtual Control CreateEditor() => null;

        public RepositoryItem Properties { get; }
        public UserLookAndFeel LookAndFeel => Properties.LookAndFeel;
        bool ISupportLookAndFeel.IgnoreChildren => true;

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        public virtual object EditValue { get => editValue; set => SetEditValue(value, true); }

        /// <summary>Whether the user changed the value since it was last set from code.</summary>
        public bool IsModified { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }

        /// <summary>The inner control has the focus (the editor itself never keeps it).</summary>
        public new bool Focused => ContainsFocus;

        public BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; ApplyBorder(); } }

        /// <summary>The text shown for the value; setting it sets the value.</summary>
        public override string Text { get => Properties.GetDisplayText(EditValue); set => EditValue = value; }

        /// <summary>Stores a value: EditValueChanging may cancel or replace it; EditValueChanged follows.</summary>
        protected bool SetEditValue(object value, bool show)
        {
            if (Equals(editValue, value)) { if (show) ShowValue(); return false; }
            var args = new ChangingEventArgs(editValue, value);
            EditValueChanging?.Invoke(this, args);
            Properties.RaiseEditValueChanging(this, args);
            if (args.Cancel) { ShowValue(); return false; }
            editValue = args.NewValue;
            if (show) ShowValue(); else IsModified = true;
            userChange = !show;
            OnEditValueChanged();
            return true;
        }

        protected virtual void OnEditValueChanged()
        {
            if (userChange && Properties.EditValueChangedFiringMode == EditValueChangedFiringMode.Buffered) Buffer();
            else RaiseEditValueChanged();
            OnTextChanged(EventArgs.Empty);
        }

        private void RaiseEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        private void Buffer()
        {
            if (buffer == null) { buffer = new Timer { Interval = 500 }; buffer.Tick += (s, e) => Flush(); }
            buffer.Stop();
            buffer.Start();
        }

        private void Flush()
        {
            if (buffer == null || !buffer.Enabled) return;
            buffer.Stop();
            RaiseEditValueChanged();
        }

        protected override void Dispose(bool disposing) { if (disposing) buffer?.Dispose(); base.Dispose(disposing); }

        /// <summary>Puts the value into the inner control.</summary>
        protected virtual void ShowValue() { }

        /// <summary>A setting of Properties changed: show it.</summary>
        protected internal virtual void OnPropertiesChanged()
        {
            if (Editor == null) return;
            Properties.Appearance.ApplyTo(Editor);
            if (!Enabled) Properties.AppearanceDisabled.ApplyTo(Editor);
            if (Properties.ReadOnly) Properties.AppearanceReadOnly.ApplyTo(Editor);
            ApplyBorder();
            ShowValue();
        }


        public virtual void Reset() { EditValue = null; IsModified = false; }

        protected virtual int AutoHeightValue => Editor is TextBoxBase t ? t.PreferredHeight + Padding.Vertical : Editor?.PreferredSize.Height ?? 20;

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (Properties != null && Properties.AutoHeight && Editor != null) height = AutoHeightValue;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); if (Properties.AutoHeight) Height = AutoHeightValue; }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); OnPropertiesChanged(); }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (Editor != null && Editor.CanFocus && !Editor.Focused) Editor.Focus();
        }

        /// <summary>Borders: Simple with a border colour draws a one-pixel frame in that colour.</summary>
        private void ApplyBorder()
        {
            if (!(Editor is TextBoxBase box)) return;
            var color = Properties.Appearance.Options.UseBorderColor ? Properties.Appearance.BorderColor : Color.Empty;
            bool framed = borderStyle == BorderStyles.Simple && !color.IsEmpty;
            box.BorderStyle = borderStyle == BorderStyles.NoBorder || framed ? System.Windows.Forms.BorderStyle.None
                : borderStyle == BorderStyles.Simple ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.Fixed3D;
            Padding = framed ? new Padding(1) : Padding.Empty;
            BackColor = framed ? color : Color.Empty;
            Height = Properties.AutoHeight ? AutoHeightValue : Height;
        }

        /// <summary>Raises the inner control's keys, mouse and focus on this editor.</summary>
        protected void Hook(Control inner)
        {
            inner.KeyDown += (s, e) =>
            {
                OnKeyDown(e);
                Properties.RaiseKeyDown(this, e);
                if (!e.Handled && e.KeyCode == Keys.Enter && EnterMoveNextControl) { Parent?.SelectNextControl(this, true, true, true, true); e.Handled = true; }
            };
            inner.KeyPress += (s, e) => { OnKeyPress(e); Properties.RaiseKeyPress(this, e); };
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.PreviewKeyDown += (s, e) => OnPreviewKeyDown(e);
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.MouseDown += (s, e) => OnMouseDown(Translate(inner, e));
            inner.MouseUp += (s, e) => OnMouseUp(Translate(inner, e));
            inner.MouseMove += (s, e) => OnMouseMove(Translate(inner, e));
            inner.MouseClick += (s, e) => OnMouseClick(Translate(inner, e));
            inner.MouseDoubleClick += (s, e) => OnMouseDoubleClick(Translate(inner, e));
            inner.GotFocus += (s, e) => OnGotFocus(e);
            inner.LostFocus += (s, e) => { Flush(); OnLostFocus(e); };
        }

        private MouseEventArgs Translate(Control inner, MouseEventArgs e)
        {
            var p = PointToClient(inner.PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }
    }
}
