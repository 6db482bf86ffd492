// Stand-in for DevExpress (not served): the list of a combo editor (plain values or ComboBoxItems);
// changes are reported so the editor refills its drop-down.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : Collection<object>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>The value an entry stands for: a ComboBoxItem's Value, else the entry itself.</summary>
        internal static object ValueOf(object item) => item is ComboBoxItem c ? c.Value : item;

        /// <summary>Index of the entry standing for the value, or -1.</summary>
        internal int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(ValueOf(this[i]), value) || (value != null && Equals(ValueOf(this[i])?.ToString(), value as string))) return i;
            return -1;
        }
    }
}
