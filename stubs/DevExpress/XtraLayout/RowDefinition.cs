// Stand-in for DevExpress (not served): a row of a table layout: AutoSize (as high as its items),
// Absolute (Height pixels) or Percent (a share of the height left over).
using System;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class RowDefinition
    {
        private SizeType sizeType = SizeType.AutoSize;
        private double height = 100;

        public SizeType SizeType { get => sizeType; set { sizeType = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public double Height { get => height; set { height = value; Changed?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler Changed;
    }
}
