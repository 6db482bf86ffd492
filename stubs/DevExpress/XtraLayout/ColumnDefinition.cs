// Stand-in for DevExpress (not served): a column of a table layout: Absolute (Width pixels) or
// Percent (Width is its share of the width the absolute columns leave).
using System;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class ColumnDefinition
    {
        private SizeType sizeType = SizeType.Percent;
        private double width = 100;

        public SizeType SizeType { get => sizeType; set { sizeType = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public double Width { get => width; set { width = value; Changed?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler Changed;
    }
}
