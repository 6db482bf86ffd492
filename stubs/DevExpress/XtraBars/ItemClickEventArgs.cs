// Stand-in for DevExpress (not served): the arguments of a bar item's click. Placeholder from the
// document engine's branch until the bars stand-in of the ribbon/bars work lands; that one holds
// the full type and replaces this file.
using System;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
    }
}
