namespace Dalnovio.Framework.CoreApplication
{
    partial class CoreApplicationViewFormAuthentication
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreApplicationViewFormAuthentication));
            this.lb_state = new DevExpress.XtraEditors.LabelControl();
            this.sb_cancel = new DevExpress.XtraEditors.SimpleButton();
            this.sb_confirm = new DevExpress.XtraEditors.SimpleButton();
            this.te_password = new DevExpress.XtraEditors.TextEdit();
            this.te_user = new DevExpress.XtraEditors.TextEdit();
            this.cb_conexoes = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_user.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_conexoes.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lb_state
            // 
            this.lb_state.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lb_state.Location = new System.Drawing.Point(55, 183);
            this.lb_state.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.lb_state.LookAndFeel.UseDefaultLookAndFeel = false;
            this.lb_state.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lb_state.Name = "lb_state";
            this.lb_state.Size = new System.Drawing.Size(0, 16);
            this.lb_state.TabIndex = 14;
            // 
            // sb_cancel
            // 
            this.sb_cancel.AllowFocus = false;
            this.sb_cancel.Image = ((System.Drawing.Image)(resources.GetObject("sb_cancel.Image")));
            this.sb_cancel.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.sb_cancel.Location = new System.Drawing.Point(182, 227);
            this.sb_cancel.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.sb_cancel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sb_cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.sb_cancel.Name = "sb_cancel";
            this.sb_cancel.Size = new System.Drawing.Size(100, 28);
            this.sb_cancel.TabIndex = 13;
            // 
            // sb_confirm
            // 
            this.sb_confirm.AllowFocus = false;
            this.sb_confirm.Image = ((System.Drawing.Image)(resources.GetObject("sb_confirm.Image")));
            this.sb_confirm.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.sb_confirm.Location = new System.Drawing.Point(57, 227);
            this.sb_confirm.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.sb_confirm.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sb_confirm.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.sb_confirm.Name = "sb_confirm";
            this.sb_confirm.Size = new System.Drawing.Size(100, 28);
            this.sb_confirm.TabIndex = 12;
            // 
            // te_password
            // 
            this.te_password.EditValue = "";
            this.te_password.Location = new System.Drawing.Point(55, 113);
            this.te_password.Margin = new System.Windows.Forms.Padding(2);
            this.te_password.Name = "te_password";
            this.te_password.Properties.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.te_password.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.te_password.Properties.NullText = "Senha";
            this.te_password.Properties.NullValuePrompt = "Senha";
            this.te_password.Properties.NullValuePromptShowForEmptyValue = true;
            this.te_password.Properties.PasswordChar = '*';
            this.te_password.Properties.ShowNullValuePromptWhenFocused = true;
            this.te_password.Size = new System.Drawing.Size(227, 22);
            this.te_password.TabIndex = 11;
            // 
            // te_user
            // 
            this.te_user.EditValue = "";
            this.te_user.Location = new System.Drawing.Point(55, 70);
            this.te_user.Margin = new System.Windows.Forms.Padding(2);
            this.te_user.Name = "te_user";
            this.te_user.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.te_user.Properties.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.te_user.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.te_user.Properties.NullText = "Usuário";
            this.te_user.Properties.NullValuePrompt = "Usuário";
            this.te_user.Properties.NullValuePromptShowForEmptyValue = true;
            this.te_user.Properties.ShowNullValuePromptWhenFocused = true;
            this.te_user.Size = new System.Drawing.Size(227, 22);
            this.te_user.TabIndex = 10;
            // 
            // cb_conexoes
            // 
            this.cb_conexoes.Location = new System.Drawing.Point(55, 154);
            this.cb_conexoes.Name = "cb_conexoes";
            this.cb_conexoes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_conexoes.Properties.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.cb_conexoes.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cb_conexoes.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cb_conexoes.Size = new System.Drawing.Size(227, 22);
            this.cb_conexoes.TabIndex = 15;
            // 
            // CoreApplicationViewFormAuthentication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
            this.BackgroundImageStore = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImageStore")));
            this.ClientSize = new System.Drawing.Size(330, 263);
            this.Controls.Add(this.cb_conexoes);
            this.Controls.Add(this.lb_state);
            this.Controls.Add(this.sb_cancel);
            this.Controls.Add(this.sb_confirm);
            this.Controls.Add(this.te_password);
            this.Controls.Add(this.te_user);
            this.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "CoreApplicationViewFormAuthentication";
            this.Text = "Autenticação";
            ((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_user.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_conexoes.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            this.te_user.Text = "";
            this.te_password.Text = "";

        }

        #endregion
        public DevExpress.XtraEditors.LabelControl lb_state;
        public DevExpress.XtraEditors.SimpleButton sb_cancel;
        public DevExpress.XtraEditors.SimpleButton sb_confirm;
        public DevExpress.XtraEditors.TextEdit te_password;
        public DevExpress.XtraEditors.TextEdit te_user;
        public DevExpress.XtraEditors.ComboBoxEdit cb_conexoes;
    }
}
