// Stand-in for DevExpress (not served): how a bar item is drawn in a ribbon group (Large: image
// above the caption).
using System;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
}
