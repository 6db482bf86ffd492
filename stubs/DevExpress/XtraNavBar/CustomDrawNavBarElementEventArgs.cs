// Stand-in for DevExpress (not served): an element of a nav bar about to be drawn: where, with
// what graphics; Handled leaves out the nav bar's own drawing of it.
using System;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraNavBar
{
    public class CustomDrawNavBarElementEventArgs : EventArgs
    {
        public CustomDrawNavBarElementEventArgs(ObjectInfoArgs info, Graphics graphics) { ObjectInfo = info; Graphics = graphics; }
        public ObjectInfoArgs ObjectInfo { get; }
        public Graphics Graphics { get; }
        public Rectangle RealBounds => ObjectInfo.Bounds;
        public bool Handled { get; set; }
    }
}
