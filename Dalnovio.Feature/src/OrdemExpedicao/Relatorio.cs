/*
 * Declares a form for the expedition panel whose constructor accepts a list of panel entities.
 * InitializeComponent sets its name, its title and a Load handler. Dispose releases the components
 * container when there is one, then the base form.
 */
namespace Dalnovio.Feature.OrdemExpedicao
{
    using System;
    using System.ComponentModel;

    using System.Windows.Forms;
    using Dalnovio.Common.Utils;
    using System.Collections.Generic;

    public class Relatorio : Form
    {
        private System.ComponentModel.IContainer components = null;
        public Relatorio(List<PainelExpedicaoEntity> listadedados)
        {
          
        }

        private void PainelExpedicao_Load(object sender, EventArgs e)
        {

        }

        private void reportViewer1_Load(object sender, EventArgs e)
        {

        }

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
            this.Name = "Relatorio";
            this.Text = "Painel de Expedição";
            this.Load += new System.EventHandler(this.PainelExpedicao_Load);

            this.ResumeLayout(false);
        }
    }
}
