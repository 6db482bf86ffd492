/*
 * Shows a small centered window with one large label that reads 'Carregando...' unless the second
 * constructor supplies other text; the window has no title-bar buttons, so it offers the user no
 * way to close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnovio.Common.Utils
{
    public class Carregando : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_texto;

        public Carregando()
        {
            //
            // Required for Windows Form Designer support
            //
            InicializacaodeForm();

        }
        /// <summary>
        /// Window options are set before InitializeComponent, which builds lb_texto, and both
        /// constructors call this first.
        /// </summary>
        private void InicializacaodeForm()
        {
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            InitializeComponent();
        }
        public Carregando(String a_texto)
        {
            //
            // Required for Windows Form Designer support
            //
            InicializacaodeForm();
            // Works only after InicializacaodeForm, since lb_texto is null until
            // InitializeComponent creates it.
            lb_texto.Text = a_texto;

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.lb_texto = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_texto
            // 
            this.lb_texto.AutoSize = true;
            this.lb_texto.BackColor = System.Drawing.SystemColors.Control;
            this.lb_texto.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_texto.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lb_texto.Location = new System.Drawing.Point(84, 40);
            this.lb_texto.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lb_texto.Name = "lb_texto";
            this.lb_texto.Size = new System.Drawing.Size(181, 31);
            this.lb_texto.TabIndex = 1;
            this.lb_texto.Text = "Carregando...";
            // 
            // Carregando
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 119);
            this.Controls.Add(this.lb_texto);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Carregando";
            this.ShowIcon = false;
            this.Text = "Carregando";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
