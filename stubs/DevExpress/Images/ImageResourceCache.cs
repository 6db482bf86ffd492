// Stand-in for DevExpress (not served): the stock image gallery. It holds no artwork: each
// path gets a blank placeholder of the size its name carries (e.g. "_16x16"), cached by path.
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace DevExpress.Images
{
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();
        private readonly Dictionary<string, Image> cache = new Dictionary<string, Image>();

        public Image GetImage(string path)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(path, out var image))
                {
                    var m = Regex.Match(path ?? "", @"_(\d+)x(\d+)");
                    image = m.Success ? new Bitmap(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)) : new Bitmap(16, 16);
                    cache[path] = image;
                }
                return image;
            }
        }
    }
}
