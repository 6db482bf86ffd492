// Stand-in for DevExpress (not served): a TreeList about to show a context menu (Allow false
// stops it). The TreeList offers no menu of its own here.
using System;
using System.Drawing;

namespace DevExpress.XtraTreeList
{
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListHitInfo hitInfo, Point point) { HitInfo = hitInfo; Point = point; }
        public TreeListHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
}
