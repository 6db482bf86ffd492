namespace Dalnovio.Feature.Relatorios
{
    partial class ConfiguracoesEtiqueta
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 287);
            this.Name = "ConfiguracoesEtiqueta";
            this.ShowIcon = false;
            this.Text = "Confirações de Etiquetas";
            this.ResumeLayout(false);
        }
    }
}
