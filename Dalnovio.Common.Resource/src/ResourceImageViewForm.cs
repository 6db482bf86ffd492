/*
 * Supplies form icons. ic_viewLayout holds sixteen designer-filled images at indices 0 to 15: the
 * fifteen of the browser set plus a second apply icon at 15. Each method returns one fixed index,
 * so the designer order must stay in step. Export, TransportSmall and CRM decode embedded PNG
 * files from the assembly and scale them into new bitmaps on every call. GetInstance hands
 * creation to Singleton with a factory calling the parameterless constructor.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Resource
{
    /// <summary>
    /// Esta classe acessa as imagens do componente Dalnovio.Common.Resource
    /// </summary>
    public partial class ResourceImageViewForm : Component
    {
        public ResourceImageViewForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Joins the container before InitializeComponent so disposing the container also disposes
        /// both image collections.
        /// </summary>
        public ResourceImageViewForm(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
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

        public Image Clear()
        {
            return ic_viewLayout.Images[12];
        }

        public Image Error()
        {
            return ic_viewLayout.Images[13];
        }

        public Image EditButton()
        {
            return ic_viewLayout.Images[14];
        }
        /// <summary>
        /// Index 15 repeats the grayscale apply_16x16 image that Checked reads at 7, so both
        /// methods show the same picture.
        /// </summary>
        public Image Select()
        {
            return ic_viewLayout.Images[15];
        }

        public Image Export()
        {
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.export.png")), new Size(16, 16));
        }

        /// <summary>
        /// Unlike ResourceImageFeature.TransportSmall, which scales collection index 8 to 18x18,
        /// this decodes Caminhao_small.png and scales it to 16x16.
        /// </summary>
        public Image TransportSmall()
        {
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.Caminhao_small.png")), new Size(16, 16));
        }
        public Image CRM()
        {

            // Throws if locacoes.png is not embedded under this exact name, since the resource
            // stream is then null.
            return new Bitmap(Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalnovio.Common.Resource.Resources.locacoes.png")), new Size(32, 32));

        }

        static public ResourceImageViewForm GetInstance()
        {

            return Singleton<ResourceImageViewForm>.GetInstance(delegate()
            {
                return new ResourceImageViewForm();
            });
        }
    }
}
