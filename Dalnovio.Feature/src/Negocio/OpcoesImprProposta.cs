/*
 * Shows a small dialog whose three check boxes choose which extra sections a proposal printout
 * includes, with Imprimir and Cancelar buttons. The constructor creates the controls, wires the
 * button clicks, builds the table layout and then adds it to the form. The caller reads the public
 * flags after the form closes: cancelou stays true unless Imprimir was pressed, and the section
 * flags are copied from the boxes only on Imprimir.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using System;

namespace Dalnovio.Feature.Negocio
{
    public class OpcoesImprProposta : System.Windows.Forms.Form
    {
        private SimpleButton btn_ok { get; set; }
        private SimpleButton btn_cancel { get; set; }
        private CheckEdit ck_complemento { get; set; }
        private CheckEdit ck_etapas { get; set; }
        private CheckEdit ck_produtos { get; set; }
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        /// <summary>
        /// Starts true, so a window closed without pressing Imprimir reads as a cancel.
        /// </summary>
        public bool cancelou = true;
        public bool complemento = false;
        public bool etapas = false;
        public bool produto = false;

        public OpcoesImprProposta()
        {
            ck_complemento = LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_etapas = LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_produtos = LayoutControlComponentDesigner.CheckEdit().Create("");
            btn_ok = LayoutControlComponentDesigner.Button().CreateSimpleButton("Imprimir", null);
            btn_cancel = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar", null);
            this.btn_ok.Click += EventOkOnClick;
            this.btn_cancel.Click += EventCancelOnClick;

            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.GetLayout();

            this.InitializeComponent();
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void EventOkOnClick(object sender, EventArgs e)
        {
            // The box states are copied only here; Cancelar leaves the three section flags as they
            // were.
            this.cancelou = false;
            this.complemento = ck_complemento.Checked;
            this.etapas = ck_etapas.Checked;
            this.produto = ck_produtos.Checked;
            this.Close();
        }

        private void EventCancelOnClick(object sender, EventArgs e)
        {
            this.cancelou = true;
            this.Close();
        }

        public TableLayoutControlDesigner GetLayout()
        {
            // One full-width row per check box, then a last row where the two buttons split the
            // width.
            this.LayoutViewEdit.AddRows(4);
            this.LayoutViewEdit.GetRow()
                .NewItem(this.ck_complemento, 1, 12, 1, true).SetItemText("Imprime informações complementares?", true, false)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(this.ck_etapas, 1, 12, 1, true).SetItemText("Imprime etapas do projeto?", true, false)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(this.ck_produtos, 1, 12, 1, true).SetItemText("Imprime lista de produtos?", true, false)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(btn_ok, 1, 6, 1, true)
                .BackToRow()
                .NewItem(btn_cancel, 7, 6, 1, true)
                .BackToRow()
                .BackToLayoutControl()
            .Build();

            return this.LayoutViewEdit;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only ever null in this class, so the layout and its controls are
            // disposed by the base form through its Controls collection.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Makes the form a fixed-size dialog of 471 by 269, centered on screen, without minimize
        /// or maximize boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // OpcoesImprProposta
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(471, 269);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpcoesImprProposta";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Opções de Impressão";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
