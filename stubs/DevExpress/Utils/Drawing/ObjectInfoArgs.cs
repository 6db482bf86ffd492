// Stand-in for DevExpress (not served): where an element of a control is drawn and in what state.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }
}
