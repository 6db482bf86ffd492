// Stand-in for DevExpress (not served): the rows of a table layout group.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraLayout
{
    public class RowDefinitions : Collection<RowDefinition>
    {
        internal event EventHandler Changed;
        private void OnChanged(object s, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);

        protected override void InsertItem(int index, RowDefinition item) { base.InsertItem(index, item); item.Changed += OnChanged; OnChanged(this, null); }
        protected override void RemoveItem(int index) { this[index].Changed -= OnChanged; base.RemoveItem(index); OnChanged(this, null); }
        protected override void ClearItems() { foreach (var r in this) r.Changed -= OnChanged; base.ClearItems(); OnChanged(this, null); }
    }
}
