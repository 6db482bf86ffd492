// Stand-in for DevExpress (not served): the tool tip of a layout item (shown over its control).
using System;

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItemOptionsToolTip
    {
        private string toolTip = "";
        private bool immediateToolTip;

        public string ToolTip { get => toolTip; set { toolTip = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool ImmediateToolTip { get => immediateToolTip; set { immediateToolTip = value; Changed?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler Changed;
    }
}
