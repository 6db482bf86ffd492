namespace Dalnovio.Common.Resource
{
    partial class ResourceImageViewForm
    {
        /// <summary> 
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Designer de Componentes

        /// <summary> 
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de códigos.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceImageViewForm));
            this.ic_viewLayout = new DevExpress.Utils.ImageCollection(this.components);
            this.ic_systens = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ic_viewLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ic_systens)).BeginInit();
            // 
            // ic_viewLayout
            // 
            this.ic_viewLayout.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ic_viewLayout.ImageStream")));
            this.ic_viewLayout.InsertGalleryImage("cancel_16x16.png", "grayscaleimages/actions/cancel_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/actions/cancel_16x16.png"), 0);
            this.ic_viewLayout.Images.SetKeyName(0, "cancel_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("refresh_16x16.png", "grayscaleimages/actions/refresh_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/actions/refresh_16x16.png"), 1);
            this.ic_viewLayout.Images.SetKeyName(1, "refresh_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("sortasc_16x16.png", "grayscaleimages/data/sortasc_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/data/sortasc_16x16.png"), 2);
            this.ic_viewLayout.Images.SetKeyName(2, "sortasc_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("filter_16x16.png", "grayscaleimages/filter/filter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/filter/filter_16x16.png"), 3);
            this.ic_viewLayout.Images.SetKeyName(3, "filter_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("find_16x16.png", "grayscaleimages/find/find_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/find/find_16x16.png"), 4);
            this.ic_viewLayout.Images.SetKeyName(4, "find_16x16.png");
            this.ic_viewLayout.Images.SetKeyName(5, "1476554023_other.png");
            this.ic_viewLayout.Images.SetKeyName(6, "1476560101_Clock02.png");
            this.ic_viewLayout.InsertGalleryImage("apply_16x16.png", "grayscaleimages/actions/apply_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/actions/apply_16x16.png"), 7);
            this.ic_viewLayout.Images.SetKeyName(7, "apply_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("alignhorizontalcenter_16x16.png", "grayscaleimages/alignment/alignhorizontalcenter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/alignment/alignhorizontalcenter_16x16.png"), 8);
            this.ic_viewLayout.Images.SetKeyName(8, "alignhorizontalcenter_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("status_16x16.png", "grayscaleimages/scheduling/status_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/scheduling/status_16x16.png"), 9);
            this.ic_viewLayout.Images.SetKeyName(9, "status_16x16.png");
            this.ic_viewLayout.InsertGalleryImage("add_16x16.png", "grayscaleimages/actions/add_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/actions/add_16x16.png"), 10);
            this.ic_viewLayout.Images.SetKeyName(10, "add_16x16.png");
            this.ic_viewLayout.Images.SetKeyName(11, "1476832614_trash_bin.png");
            this.ic_viewLayout.Images.SetKeyName(12, "clear.png");
            this.ic_viewLayout.InsertGalleryImage("cancel_16x16.png", "images/actions/cancel_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/cancel_16x16.png"), 13);
            this.ic_viewLayout.Images.SetKeyName(13, "cancel_16x16.png");
            this.ic_viewLayout.Images.SetKeyName(14, "1478224441_new-24.png");
            this.ic_viewLayout.InsertGalleryImage("apply_16x16.png", "grayscaleimages/actions/apply_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/actions/apply_16x16.png"), 15);
            this.ic_viewLayout.Images.SetKeyName(15, "apply_16x16.png");
            // 
            // ic_systens
            // 
            this.ic_systens.ImageSize = new System.Drawing.Size(32, 32);
            this.ic_systens.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ic_systens.ImageStream")));
            this.ic_systens.Images.SetKeyName(0, "locacoes.png");
            ((System.ComponentModel.ISupportInitialize)(this.ic_viewLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ic_systens)).EndInit();

        }

        #endregion

        public DevExpress.Utils.ImageCollection ic_viewLayout;
        public DevExpress.Utils.ImageCollection ic_systens;
    }
}
