// Stand-in for DevExpress (not served): lets a handler replace the text shown for a value.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
}
