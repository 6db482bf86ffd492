// Stand-in for DevExpress (not served): the columns of a table layout group.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraLayout
{
    public class ColumnDefinitions : Collection<ColumnDefinition>
    {
        internal event EventHandler Changed;
        private void OnChanged(object s, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);

        protected override void InsertItem(int index, ColumnDefinition item) { base.InsertItem(index, item); item.Changed += OnChanged; OnChanged(this, null); }
        protected override void RemoveItem(int index) { this[index].Changed -= OnChanged; base.RemoveItem(index); OnChanged(this, null); }
        protected override void ClearItems() { foreach (var c in this) c.Changed -= OnChanged; base.ClearItems(); OnChanged(this, null); }
    }
}
