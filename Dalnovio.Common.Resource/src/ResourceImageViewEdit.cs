/*
 * Supplies editor icons from three designer-filled collections. ic_viewLayout has the same fifteen
 * entries, in the same order, as the browser set; ic_viewLayout58 has one 58x58 loading image; and
 * ic_viewLayout32 has four 32x32 images. Each method returns the image at a fixed index of one
 * collection, so reordering the SetKeyName entries in the designer changes what callers get.
 * GetInstance delegates creation to Singleton with a factory using the parameterless constructor.
 */
using System.Drawing;
using System.ComponentModel;
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Resource
{
    /// <summary>
    /// Esta classe acessa as imagens do componente Dalnovio.Common.Resource
    /// </summary>
    public partial class ResourceImageViewEdit : Component
    {
        public ResourceImageViewEdit()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds itself to the container first so the container's disposal reaches this component
        /// and its three collections.
        /// </summary>
        public ResourceImageViewEdit(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        static public ResourceImageViewEdit GetInstance()
        {

            return Singleton<ResourceImageViewEdit>.GetInstance(delegate()
            {
                return new ResourceImageViewEdit();
            });
        }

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

        /// <summary>
        /// Error and Clear sit out of index order here: Error reads 13, the colour cancel icon, and
        /// Clear reads 12.
        /// </summary>
        public Image Error()
        {
            return ic_viewLayout.Images[13];
        }

        public Image Clear()
        {
            return ic_viewLayout.Images[12];
        }

        public Image Loading()
        {
            return ic_viewLayout58.Images[0];
        }

        public Image EditButton()
        {
            return ic_viewLayout.Images[14];
        }

        /// <summary>
        /// Ok, Atention, Add and Search map to indices 0 through 3 of the 32x32 collection,
        /// matching ok.png, atention.png, add.png and search.png in the designer.
        /// </summary>
        public Image Ok()
        {
            return ic_viewLayout32.Images[0];
        }

        public Image Atention()
        {
            return ic_viewLayout32.Images[1];
        }

        public Image Add()
        {
            return ic_viewLayout32.Images[2];
        }

        public Image Search()
        {
            return ic_viewLayout32.Images[3];
        }

    }
}
