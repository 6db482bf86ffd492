// Stand-in for DevExpress (not served): a popup editor's drop-down has closed, and how.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
}
