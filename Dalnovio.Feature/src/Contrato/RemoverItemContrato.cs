/*
 * Asks for a reason before removing a contract item: Remover requests confirmation, requires a
 * non-blank reason, then inserts a history record with the contract, item, billing item and
 * trimmed reason. Errors from the insert are shown, an info message appears when the result code
 * is OK, and the form closes either way once the insert has run.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Utils;
using Dalnovio.API;

namespace Dalnovio.Feature.Contrato
{
    public class RemoverItemContrato : Form
    {
        private System.ComponentModel.IContainer components = null;

        #region CLayouteComponents

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        #endregion

        #region Controles do layout

        MemoEdit txt_motivo { get; set; }

        SimpleButton btn_aplicar { get; set; }

        /// <summary>
        /// Identifiers from the constructor, copied unchanged into the history record.
        /// </summary>
        Guid contrato { get; set; }

        Guid item_contrato { get; set; }

        Guid item_faturamento { get; set; }

        #endregion        

        public RemoverItemContrato(Guid a_contrato, Guid a_item, Guid a_item_faturamento)
        {
            this.contrato = a_contrato;
            this.item_contrato = a_item;
            this.item_faturamento = a_item_faturamento;

            this.StartPosition = FormStartPosition.CenterScreen;
            LayoutViewEdit = new TableLayoutControlDesigner();

            btn_aplicar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Remover", OnAplicarClick);

            txt_motivo = LayoutControlComponentDesigner.MemoEdit().Create();

            GetLayout();

            InitializeComponent();

            // Set after InitializeComponent so that call cannot replace the title.
            this.Text = "Remoção de Item de Contrato";
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        private void OnAplicarClick(object sender, EventArgs e)
        {
            if (!ValidacaoAplicacao())
            {
                return;
            }

            CriarHistorico();
        }

        /// <summary>
        /// Stores the reason trimmed; the form closes after the insert whatever its result code.
        /// </summary>
        private void CriarHistorico()
        {
            string motivo = this.txt_motivo.Text;

            HistoricoLocacoesEntity entidade = new HistoricoLocacoesEntity();            

            entidade.id_contrato = this.contrato;
            entidade.id_item = item_contrato;
            entidade.id_item_faturamento = item_faturamento;
            entidade.motivo = motivo.Trim();
            
            var controller = new HistoricoLocacoesController();
            var results = controller.Insert(entidade);
            results.ShowMessageIfHasError();

            if(results.Codigo == "OK") { 
                GUI.InfoMessage(results.Mensagem);
            }

            this.Close();
        }

        /// <summary>
        /// Asks for confirmation first, and declining returns false without checking the reason. A
        /// reason of only spaces counts as empty after Trim, e.g. three spaces give length 0 and an
        /// error.
        /// </summary>
        private bool ValidacaoAplicacao()
        {
            var motivo = this.txt_motivo.Text;

            if (GUI.QuestionMessage("Tem certeza que deseja excluir o item?")){

                if (motivo.Trim().Length == 0)
                {
                    GUI.ErrorMessage("O motivo deve ser informado!");
                    return false;
                }

                return true;
                
            }

            return false;
        }

        /// <summary>
        /// One row for the button and a wide memo for the reason below it.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(5);

            LayoutViewEdit.GetRow()
            .NewItem(btn_aplicar, 1, 3)
            .BackToRow()
            .BackToLayoutControl().GetRow()
            .NewItem(txt_motivo, 1, 12, 4)
            .SetItemText("Motivo da remoção do item", true, false)
            .BackToRow()
            .BackToLayoutControl().Build();

            return LayoutViewEdit;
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(343, 202);
            this.Margin = new Padding(2, 2, 2, 2);
            this.Name = "RemoverItemContrato";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }

}
