// Stand-in for DevExpress (not served): a grid row about to be drawn; handlers set its look.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }
}
