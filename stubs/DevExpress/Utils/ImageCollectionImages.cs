// Stand-in for DevExpress (not served): the images of an ImageCollection, by index or key.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollectionImages
    {
        internal readonly List<Image> List = new List<Image>();
        private readonly List<string> keys = new List<string>();

        public int Count => List.Count;
        public Image this[int index] => List[index];
        public Image this[string key] => keys.IndexOf(key) is int i && i >= 0 ? List[i] : null;

        public void Add(Image image) { List.Add(image); keys.Add(null); }
        public void Insert(int index, Image image, string key) { List.Insert(index, image); keys.Insert(index, key); }
        public void Clear() { List.Clear(); keys.Clear(); }
        public void SetKeyName(int index, string key) { if (index >= 0 && index < keys.Count) keys[index] = key; }
    }
}
