// Stand-in for DevExpress (not served): a link about to be opened (Handled: a handler opened it).
using System;

namespace DevExpress.XtraEditors
{
    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }
}
