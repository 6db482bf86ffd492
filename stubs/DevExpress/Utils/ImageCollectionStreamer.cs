// Stand-in for DevExpress (not served): the serialized image list of an ImageCollection.
// Its form here: one PNG strip of square images side by side, as a .resx holds it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace DevExpress.Utils
{
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();

        public ImageCollectionStreamer(byte[] strip)
        {
            if (strip == null || strip.Length == 0) return;
            using (var bmp = new Bitmap(new MemoryStream(strip)))
            {
                int side = bmp.Height;
                for (int x = 0; side > 0 && x + side <= bmp.Width; x += side)
                    Images.Add(bmp.Clone(new Rectangle(x, 0, side, side), bmp.PixelFormat));
            }
        }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is byte[] bytes ? new ImageCollectionStreamer(bytes) : base.ConvertFrom(context, culture, value);
    }
}
