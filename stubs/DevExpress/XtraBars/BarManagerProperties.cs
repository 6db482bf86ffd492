// Stand-in for DevExpress (not served): sizes of bar item images (the large size is what ribbon
// buttons scale their images to).
using System.Drawing;

namespace DevExpress.XtraBars
{
    public class BarManagerProperties
    {
        public Size DefaultGlyphSize { get; set; } = new Size(16, 16);
        public Size DefaultLargeGlyphSize { get; set; } = new Size(32, 32);
    }
}
