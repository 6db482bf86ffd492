namespace Dalnovio.Common.Resource
{
    partial class ResourceImageFeature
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceImageFeature));
            this.ic_viewIcon = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ic_viewIcon)).BeginInit();
            // 
            // ic_viewIcon
            // 
            this.ic_viewIcon.ImageSize = new System.Drawing.Size(32, 32);
            this.ic_viewIcon.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ic_viewIcon.ImageStream")));
            this.ic_viewIcon.Images.SetKeyName(0, "login.png");
            this.ic_viewIcon.Images.SetKeyName(1, "company.png");
            this.ic_viewIcon.Images.SetKeyName(2, "patient.png");
            this.ic_viewIcon.Images.SetKeyName(3, "client.png");
            this.ic_viewIcon.Images.SetKeyName(4, "toolbox.png");
            this.ic_viewIcon.Images.SetKeyName(5, "price.png");
            this.ic_viewIcon.Images.SetKeyName(6, "operation.png");
            this.ic_viewIcon.Images.SetKeyName(7, "shipping.png");
            this.ic_viewIcon.Images.SetKeyName(8, "transport.png");
            this.ic_viewIcon.Images.SetKeyName(9, "1478207307_address4.png");
            this.ic_viewIcon.Images.SetKeyName(10, "1478207852_Marker.png");
            this.ic_viewIcon.Images.SetKeyName(11, "1478207597_Menu_icon.png");
            this.ic_viewIcon.Images.SetKeyName(12, "1478224441_new-24.png");
            this.ic_viewIcon.Images.SetKeyName(13, "negocio.png");
            ((System.ComponentModel.ISupportInitialize)(this.ic_viewIcon)).EndInit();

        }

        #endregion

        public DevExpress.Utils.ImageCollection ic_viewIcon;
       
    }
}
