// Stand-in for DevExpress (not served): the choices of a RadioGroup; changes rebuild its buttons.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, RadioGroupItem item) { base.SetItem(index, item); OnChanged(); }
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}
