// Stand-in for DevExpress (not served): a list of images filled from a stream and gallery images.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();

        public ImageCollectionStreamer ImageStream
        {
            get { var s = new ImageCollectionStreamer(null); s.Images.AddRange(Images.List); return s; }
            set { Images.Clear(); if (value != null) foreach (var img in value.Images) Images.Add(img); }
        }

        private Color transparentColor = Color.Empty;
        /// <summary>The colour drawn as transparent in the images already held.</summary>
        public Color TransparentColor
        {
            get => transparentColor;
            set { transparentColor = value; foreach (var img in Images.List) (img as Bitmap)?.MakeTransparent(value); }
        }

        public void InsertGalleryImage(string name, string id, Image image, int index)
        {
            Images.Insert(index, image ?? new Bitmap(ImageSize.Width, ImageSize.Height), name);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
