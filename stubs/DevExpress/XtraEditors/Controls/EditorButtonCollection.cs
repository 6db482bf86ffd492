// Stand-in for DevExpress (not served): the buttons of a ButtonEdit, in order; any change is
// reported so the editor redraws its buttons.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;

        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }

        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); item.Changed += OnChanged; OnChanged(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { this[index].Changed -= OnChanged; base.RemoveItem(index); OnChanged(this, EventArgs.Empty); }
        protected override void ClearItems() { foreach (var b in this) b.Changed -= OnChanged; base.ClearItems(); OnChanged(this, EventArgs.Empty); }
        protected override void SetItem(int index, EditorButton item) { this[index].Changed -= OnChanged; base.SetItem(index, item); item.Changed += OnChanged; OnChanged(this, EventArgs.Empty); }

        private void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);
    }
}
