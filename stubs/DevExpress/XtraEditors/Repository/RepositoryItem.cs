// Stand-in for DevExpress (not served): the settings of an editor (its Properties). The same
// object can also stand alone as a grid column's editor, where it formats the cells. Events put on
// it fire for the editor that owns it.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
            AppearanceDisabled.Changed += (s, e) => OnPropertiesChanged();
            AppearanceReadOnly.Changed += (s, e) => OnPropertiesChanged();
        }

        internal BaseEdit OwnerEdit { get; set; }

        public string Name { get; set; }
        public virtual string NullText { get; set; } = "";
        public void BeginInit() { }
        public void EndInit() { }
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event KeyPressEventHandler KeyPress;
        public event KeyEventHandler KeyDown;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        /// <summary>The text shown for a value: the display format, then any CustomDisplayText handler.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            var text = FormatValue(editValue);
            if (CustomDisplayText == null) return text;
            var e = new CustomDisplayTextEventArgs(editValue, text);
            CustomDisplayText(this, e);
            return e.DisplayText;
        }

        protected virtual string FormatValue(object editValue) => DisplayFormat.GetDisplayText(editValue);

        /// <summary>Tells the owning editor that a setting changed, so it shows it.</summary>
        protected void OnPropertiesChanged() => OwnerEdit?.OnPropertiesChanged();

        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);
        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) => KeyPress?.Invoke(sender, e);
        internal void RaiseKeyDown(object sender, KeyEventArgs e) => KeyDown?.Invoke(sender, e);
    }
}
