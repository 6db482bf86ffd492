// Stand-in for DevExpress (not served): the settings of a CheckEdit: its caption and the values
// that stand for checked and unchecked (and grayed, kept: a cell shows only checked or not). In a
// grid column it shows a check box; a click on it raises Click with the cell's editor.
using System;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }

        public event EventHandler Click;
        internal bool HasClick => Click != null;
        internal void RaiseClick(object editor) => Click?.Invoke(editor, EventArgs.Empty);

        internal bool IsChecked(object value) => Equals(value, ValueChecked) || (value is bool b && b && Equals(ValueChecked, true));
    }
}
