// Stand-in for DevExpress (not served): a grid view about to show a context menu (Allow false
// stops it). The grid offers no menu of its own here.
using System;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridHitInfo hitInfo, Point point) { HitInfo = hitInfo; Point = point; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
}
