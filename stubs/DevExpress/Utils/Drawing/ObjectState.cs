// Stand-in for DevExpress (not served): the state an element is drawn in (under the mouse: Hot).
using System;

namespace DevExpress.Utils.Drawing
{
    [Flags]
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
}
