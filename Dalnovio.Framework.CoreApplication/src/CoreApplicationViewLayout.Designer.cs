namespace Dalnovio.Framework.CoreApplication
{
    partial class CoreApplicationViewLayout
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;

        public DevExpress.XtraBars.Ribbon.RibbonControl RibbonMenuControl;
        public DevExpress.XtraTabbedMdi.XtraTabbedMdiManager xtraTabbedMdiManager;
        private DevExpress.XtraBars.DefaultBarAndDockingController defaultBarAndDockingController;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar stb_informacoes;
        public DevExpress.XtraBars.BarEditItem bi_usuario;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_usuario;
        public DevExpress.XtraBars.BarEditItem bi_banco;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_banco_de_dados;

        public DevExpress.XtraNavBar.NavBarControl navBarControl;
        public DevExpress.XtraNavBar.NavBarGroup navBarGroupFavorito;
        public DevExpress.XtraNavBar.NavBarGroup navBarGroupRecente;
        public DevExpress.XtraBars.PopupMenu pm_recentes;
        public DevExpress.XtraBars.BarButtonItem bi_recente_adicionar_favorito;
        public DevExpress.XtraBars.BarButtonItem bi_recente_remover;
        public DevExpress.XtraBars.PopupMenu pm_favoritos;
        public DevExpress.XtraBars.BarButtonItem bi_favorito_remover;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
     
        #region Windows Form Designer generated code

        /// <summary>
        /// Method required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreApplicationViewLayout));
            this.RibbonMenuControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.bi_usuario = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit_usuario = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.bi_banco = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit_banco_de_dados = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.bi_recente_adicionar_favorito = new DevExpress.XtraBars.BarButtonItem();
            this.bi_recente_remover = new DevExpress.XtraBars.BarButtonItem();
            this.stb_informacoes = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.xtraTabbedMdiManager = new DevExpress.XtraTabbedMdi.XtraTabbedMdiManager(this.components);
            this.defaultBarAndDockingController = new DevExpress.XtraBars.DefaultBarAndDockingController(this.components);
            this.navBarControl = new DevExpress.XtraNavBar.NavBarControl();
            this.navBarGroupFavorito = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroupRecente = new DevExpress.XtraNavBar.NavBarGroup();
            this.pm_recentes = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pm_favoritos = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bi_favorito_remover = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonMenuControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_usuario)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_banco_de_dados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultBarAndDockingController.Controller)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_recentes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_favoritos)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonMenuControl
            // 
            this.RibbonMenuControl.AllowKeyTips = false;
            this.RibbonMenuControl.AllowMdiChildButtons = false;
            this.RibbonMenuControl.AllowMinimizeRibbon = false;
            this.RibbonMenuControl.AllowTrimPageText = false;
            this.RibbonMenuControl.ExpandCollapseItem.Id = 0;
            this.RibbonMenuControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.RibbonMenuControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.RibbonMenuControl.ExpandCollapseItem,
            this.bi_usuario,
            this.bi_banco,
            this.bi_recente_adicionar_favorito,
            this.bi_recente_remover,
            this.bi_favorito_remover});
            this.RibbonMenuControl.Location = new System.Drawing.Point(0, 0);
            this.RibbonMenuControl.MaxItemId = 12;
            this.RibbonMenuControl.Name = "RibbonMenuControl";
            this.RibbonMenuControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit_usuario,
            this.repositoryItemTextEdit_banco_de_dados});
            this.RibbonMenuControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.RibbonMenuControl.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.RibbonMenuControl.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.RibbonMenuControl.ShowQatLocationSelector = false;
            this.RibbonMenuControl.ShowToolbarCustomizeItem = false;
            this.RibbonMenuControl.Size = new System.Drawing.Size(948, 57);
            this.RibbonMenuControl.StatusBar = this.stb_informacoes;
            this.RibbonMenuControl.Toolbar.ShowCustomizeItem = false;
            // 
            // bi_usuario
            // 
            this.bi_usuario.Caption = "Usuário";
            this.bi_usuario.Edit = this.repositoryItemTextEdit_usuario;
            this.bi_usuario.EditWidth = 200;
            this.bi_usuario.Enabled = false;
            this.bi_usuario.Id = 7;
            this.bi_usuario.Name = "bi_usuario";
            // 
            // repositoryItemTextEdit_usuario
            // 
            this.repositoryItemTextEdit_usuario.AppearanceDisabled.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.repositoryItemTextEdit_usuario.AppearanceDisabled.Options.UseForeColor = true;
            this.repositoryItemTextEdit_usuario.AutoHeight = false;
            this.repositoryItemTextEdit_usuario.Name = "repositoryItemTextEdit_usuario";
            // 
            // bi_banco
            // 
            this.bi_banco.Caption = "Servidor de Banco de Dados";
            this.bi_banco.Edit = this.repositoryItemTextEdit_banco_de_dados;
            this.bi_banco.EditWidth = 400;
            this.bi_banco.Enabled = false;
            this.bi_banco.Id = 8;
            this.bi_banco.Name = "bi_banco";
            // 
            // repositoryItemTextEdit_banco_de_dados
            // 
            this.repositoryItemTextEdit_banco_de_dados.Appearance.ForeColor = System.Drawing.Color.Black;
            this.repositoryItemTextEdit_banco_de_dados.Appearance.Options.UseForeColor = true;
            this.repositoryItemTextEdit_banco_de_dados.AppearanceDisabled.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.repositoryItemTextEdit_banco_de_dados.AppearanceDisabled.Options.UseForeColor = true;
            this.repositoryItemTextEdit_banco_de_dados.AutoHeight = false;
            this.repositoryItemTextEdit_banco_de_dados.Name = "repositoryItemTextEdit_banco_de_dados";
            // 
            // bi_recente_adicionar_favorito
            // 
            this.bi_recente_adicionar_favorito.Caption = "Adicionar aos favoritos";
            this.bi_recente_adicionar_favorito.Id = 9;
            this.bi_recente_adicionar_favorito.Name = "bi_recente_adicionar_favorito";
            // 
            // bi_recente_remover
            // 
            this.bi_recente_remover.Caption = "Remover";
            this.bi_recente_remover.Id = 10;
            this.bi_recente_remover.Name = "bi_recente_remover";
            // 
            // stb_informacoes
            // 
            this.stb_informacoes.ItemLinks.Add(this.bi_usuario);
            this.stb_informacoes.ItemLinks.Add(this.bi_banco);
            this.stb_informacoes.Location = new System.Drawing.Point(0, 494);
            this.stb_informacoes.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.stb_informacoes.Name = "stb_informacoes";
            this.stb_informacoes.Ribbon = this.RibbonMenuControl;
            this.stb_informacoes.Size = new System.Drawing.Size(948, 21);
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = "Office 2016 Colorful";
            // 
            // xtraTabbedMdiManager
            // 
            this.xtraTabbedMdiManager.MdiParent = this;
            // 
            // defaultBarAndDockingController
            // 
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.Editor.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.Editor.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.FormCaption.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.FormCaption.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.Item.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.Item.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescription.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescription.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescriptionDisabled.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescriptionDisabled.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescriptionHovered.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescriptionHovered.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescriptionPressed.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDescriptionPressed.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDisabled.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemDisabled.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemHovered.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemHovered.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemPressed.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.ItemPressed.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.PageCategory.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.PageCategory.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.PageGroupCaption.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.PageGroupCaption.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.PageHeader.Font = new System.Drawing.Font("Tahoma", 10F);
            this.defaultBarAndDockingController.Controller.AppearancesRibbon.PageHeader.Options.UseFont = true;
            this.defaultBarAndDockingController.Controller.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.defaultBarAndDockingController.Controller.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.defaultBarAndDockingController.Controller.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // navBarControl
            // 
            this.navBarControl.ActiveGroup = this.navBarGroupFavorito;
            this.navBarControl.Dock = System.Windows.Forms.DockStyle.Left;
            this.navBarControl.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarGroupFavorito,
            this.navBarGroupRecente});
            this.navBarControl.Location = new System.Drawing.Point(0, 57);
            this.navBarControl.Name = "navBarControl";
            this.navBarControl.OptionsNavPane.ExpandedWidth = 264;
            this.navBarControl.Size = new System.Drawing.Size(264, 437);
            this.navBarControl.TabIndex = 3;
            this.navBarControl.Visible = false;
            this.navBarControl.OptionsNavPane.NavPaneState = DevExpress.XtraNavBar.NavPaneState.Collapsed;
            this.navBarControl.OptionsNavPane.ShowExpandButton = true;
            // 
            // navBarGroupFavorito
            // 
            this.navBarGroupFavorito.Caption = "Favoritos";
            this.navBarGroupFavorito.Expanded = true;
            this.navBarGroupFavorito.LargeImage = ((System.Drawing.Image)(resources.GetObject("navBarGroupFavorito.LargeImage")));
            this.navBarGroupFavorito.Name = "navBarGroupFavorito";
            // 
            // navBarGroupRecente
            // 
            this.navBarGroupRecente.Caption = "Recentes";
            this.navBarGroupRecente.Expanded = true;
            this.navBarGroupRecente.LargeImage = ((System.Drawing.Image)(resources.GetObject("navBarGroupRecente.LargeImage")));
            this.navBarGroupRecente.Name = "navBarGroupRecente";
            // 
            // pm_recentes
            // 
            this.pm_recentes.ItemLinks.Add(this.bi_recente_adicionar_favorito);
            this.pm_recentes.ItemLinks.Add(this.bi_recente_remover);
            this.pm_recentes.Name = "pm_recentes";
            this.pm_recentes.Ribbon = this.RibbonMenuControl;
            // 
            // pm_favoritos
            // 
            this.pm_favoritos.ItemLinks.Add(this.bi_favorito_remover);
            this.pm_favoritos.Name = "pm_favoritos";
            this.pm_favoritos.Ribbon = this.RibbonMenuControl;
            // 
            // bi_favorito_remover
            // 
            this.bi_favorito_remover.Caption = "Remover";
            this.bi_favorito_remover.Id = 11;
            this.bi_favorito_remover.Name = "bi_favorito_remover";
            // 
            // CoreApplicationViewLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(948, 515);
            this.Controls.Add(this.navBarControl);
            this.Controls.Add(this.stb_informacoes);
            this.Controls.Add(this.RibbonMenuControl);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = "CoreApplicationViewLayout";
            this.Ribbon = this.RibbonMenuControl;
            this.StatusBar = this.stb_informacoes;
            this.Text = "CoreApplicationViewLayout";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.RibbonMenuControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_usuario)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_banco_de_dados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultBarAndDockingController.Controller)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_recentes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_favoritos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

     

        #endregion


    }
}
