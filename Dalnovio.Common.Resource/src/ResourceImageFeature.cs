/*
 * Serves feature icons as Image objects. Most methods index into ic_viewIcon, the collection the
 * designer part fills with 32x32 images. Each index must therefore match the order of the
 * SetKeyName calls there, and inserting or reordering images shifts what every later method
 * returns. The Small variants scale a collection image into a new bitmap, while Panel and Desfazer
 * decode embedded files from the assembly. GetInstance hands creation to Singleton with a factory
 * that uses the parameterless constructor.
 */
using System.Drawing;
using System.ComponentModel;
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Resource
{
    /// <summary>
    /// Esta classe acessa as imagens do componente Dalnovio.Common.Resource
    /// </summary>
    public partial class ResourceImageFeature : Component
    {
        public ResourceImageFeature()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adding to the container first ties this component's disposal to the container's, and
        /// Dispose in turn releases the image collection through components.
        /// </summary>
        public ResourceImageFeature(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public Image Login()
        {
            return ic_viewIcon.Images[0];
        }

        public Image Company()
        {
            return ic_viewIcon.Images[1];
        }        

        public Image Patient()
        {
            return ic_viewIcon.Images[2];
        }

        public Image Client()
        {
            return ic_viewIcon.Images[3];
        }

        public Image ToolBox()
        {
            return ic_viewIcon.Images[4];
        }

        public Image Price()
        {
            return ic_viewIcon.Images[5];
        }

        /// <summary>
        /// Returns a fresh 18x18 copy of the 32x32 image at index 5; every call allocates a new
        /// bitmap that is not kept here, so the caller owns it.
        /// </summary>
        public Image PriceSmall()
        {
            return new Bitmap(ic_viewIcon.Images[5], new Size(18, 18));
        }

        public Image Operation()
        {
            return ic_viewIcon.Images[6];
        }

        public Image Shipping()
        {
            return ic_viewIcon.Images[7];
        }

        public Image TransportSmall()
        {
            return new Bitmap(ic_viewIcon.Images[8], new Size(18, 18));
        }

        public Image Transport()
        {
            return ic_viewIcon.Images[8];
        }

        public Image TypeOfStreet()
        {
            return ic_viewIcon.Images[9];
        }

        public Image County()
        {
            return ic_viewIcon.Images[10];
        }

        public Image CNAE()
        {
            return ic_viewIcon.Images[11];
        }

        public Image EditButton()
        {
            return ic_viewIcon.Images[12];
        }

        public Image Negocio()
        {
            return ic_viewIcon.Images[13];
        }

        public Image Panel()
        {

            // GetManifestResourceStream returns null when no resource has this name, so renaming
            // the file, its folder or the default namespace makes this line throw.
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.panel.png")), new Size(32, 32));

        }

        public Image Desfazer()
        {

            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.desfazer.png")), new Size(32, 32));

        }

        static public ResourceImageFeature GetInstance()
        {

            return Singleton<ResourceImageFeature>.GetInstance(delegate()
            {
                return new ResourceImageFeature();
            });
        }
    }
}
