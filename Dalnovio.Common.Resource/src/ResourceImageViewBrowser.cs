/*
 * Supplies toolbar and browser icons. ic_viewLayout holds fifteen images at indices 0 to 14, and
 * ic_viewLayout58 holds a single 58x58 loading image; the designer part fills both. Each method
 * returns the image at a fixed index, so the designer order is the contract. Download, Copy and
 * Desfazer instead decode embedded files and scale them into new bitmaps. The instance comes from
 * Singleton through a factory calling the parameterless constructor.
 */
using System.Drawing;
using System.ComponentModel;
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Resource
{
    /// <summary>
    /// Esta classe acessa as imagens do componente Dalnovio.Common.Resource
    /// </summary>
    public partial class ResourceImageViewBrowser : Component
    {
        public ResourceImageViewBrowser()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Registers with the container before building the collections, so disposing the container
        /// also releases them.
        /// </summary>
        public ResourceImageViewBrowser(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        static public ResourceImageViewBrowser GetInstance()
        {

            return Singleton<ResourceImageViewBrowser>.GetInstance(delegate()
            {
                return new ResourceImageViewBrowser();
            });
        }

        /// <summary>
        /// Index 0 is the grayscale cancel icon, while Error uses index 13, the colour cancel icon
        /// from the images path, so both show a cancel mark in different styles.
        /// </summary>
        public Image Close()
        {
            return ic_viewLayout.Images[0];
        }

        public Image Refresh()
        {
            return ic_viewLayout.Images[1];
        }

        public Image Sort()
        {
            return ic_viewLayout.Images[2];
        }

        public Image Filter()
        {
            return ic_viewLayout.Images[3];
        }

        public Image Find()
        {
            return ic_viewLayout.Images[4];
        }

        public Image UserAction()
        {
            return ic_viewLayout.Images[5];
        }

        public Image Job()
        {
            return ic_viewLayout.Images[6];
        }

        public Image Checked()
        {
            return ic_viewLayout.Images[7];
        }

        public Image Browser()
        {
            return ic_viewLayout.Images[8];
        }

        public Image BrowserEdit()
        {
            return ic_viewLayout.Images[9];
        }

        public Image NewButton()
        {
            return ic_viewLayout.Images[10];
        }

        public Image RemoveButton()
        {
            return ic_viewLayout.Images[11];
        }

        public Image Clear()
        {
            return ic_viewLayout.Images[12];
        }

        public Image Error()
        {
            return ic_viewLayout.Images[13];
        }

        /// <summary>
        /// Reads the only image of the 58x58 collection, which the designer keys as a GIF.
        /// </summary>
        public Image Loading()
        {
            return ic_viewLayout58.Images[0];
        }

        public Image EditButton()
        {
            return ic_viewLayout.Images[14];
        }

        public Image Download()
        {
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.download.png")), new Size(16, 16));
        }

        public Image Copy()
        {
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.copy.png")), new Size(16, 16));
        }

        public Image Desfazer()
        {
            // Scales to 24x24 here, while ResourceImageFeature.Desfazer scales the same embedded
            // file to 32x32; each call returns a new bitmap.
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.desfazer.png")), new Size(24, 24));
        }

    }
}
