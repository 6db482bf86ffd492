/*
 * A compact dialog for batch separation across several shipping orders. The user scans or picks a
 * serial number, and the form attaches that equipment to a row from any of the given RAs. It then
 * shows a confirmation line and calls refreshPanel so the opener can update. The lookup's
 * candidates for all RAs are loaded once in the constructor, while the separation rows are re-read
 * from the controller on every scan. refreshPanel must be assigned by the caller before the first
 * successful scan, since it is invoked directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Newtonsoft.Json;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class SeparacaoExpedicaoEmLote : Form
    {
        /// <summary>
        /// Layout do formulário
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        /// <summary>
        /// Data source is a List&lt;BaseAtivoEntity&gt;, and the edit value is compared with
        /// numero_serie.
        /// </summary>
        GridLookUpEdit le_ativos { get; set; }
        /// <summary>
        /// Shows the outcome of the last scan, or empty text when nothing was separated.
        /// </summary>
        public LabelControl l_label { get; set; }

        private Guid contrato { get; set; }

        public RefreshPanel refreshPanel;
        /// <summary>
        /// Optional parameters let the form invoke the delegate with no arguments.
        /// </summary>
        public delegate void RefreshPanel(object Sender = null, EventArgs e = null);

        /// <summary>
        /// RAs para a separação da expedição.
        /// </summary>
        private List<Guid> RAs { get; set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// CreateComponents must run first because GetLayout and CarregarListaEquipamento both use
        /// le_ativos. Height and Text are set after InitializeComponent so they override its
        /// designer values.
        /// </summary>
        public SeparacaoExpedicaoEmLote(List<Guid> a_ras)
        {
            StartPosition = FormStartPosition.CenterScreen;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            RAs = a_ras;
            
            CreateComponents();
            GetLayout();
            CarregarListaEquipamento();
            InitializeComponent();

            this.Height = 165;
            this.Text = "Separação simplicada";
            ///Adicionado layout ao formulário.
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }
        private void CreateComponents()
        {
            this.le_ativos = LayoutControlComponentDesigner.LookUpEdit()
                .CreateGridLookUpEdit("equipamento", "numero_serie", "Equipamento", null, "", "");

            // KeyDown binds to the KeyEventArgs overload, whose parameter type matches exactly, so
            // only Return triggers a scan.
            le_ativos.KeyDown += SepararEquipamento;
            le_ativos.CloseUp += AtualizaAtivo;
            this.l_label = LayoutControlComponentDesigner.LabelControl().Create_v2();
        }

        /// <summary>
        /// Forwards any call without checking the key.
        /// </summary>
        private void SepararEquipamento(object sender, EventArgs e)
        {
            this.AtualizaAtivo(sender, new CloseUpEventArgs(e));
        }

        private void CarregarListaEquipamento()
        {
            // The single-order form passes false here; this form passes true for all RAs.
            var lista = new FinalizarSeparacaoController().RecuperaEquipamentosParaSeparar(RAs, true);

            le_ativos.Properties.DataSource = lista;
        }

        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow().NewItem(this.le_ativos, 1, 12, 1, true).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.l_label, 1, 12, 1, true).BackToRow().BackToLayoutControl().Build();

            return LayoutViewEdit;
        }

        private void SepararEquipamento(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.AtualizaAtivo(sender, new CloseUpEventArgs(e));
            }
        }

        /// <summary>
        /// Follows the same popup versus keyboard rules as the single-order form, but it rebuilds
        /// the rows for every RA and passes true to SeparaAtivo.
        /// </summary>
        private void AtualizaAtivo(object sender, CloseUpEventArgs e)
        {
            if (e.Value != null && e.Value.GetType() != typeof(KeyEventArgs))
            {
                if (e.CloseMode == PopupCloseMode.Cancel)
                    return;

                ((BaseEdit)sender).EditValue = e.Value;
            }

            if (((BaseEdit)sender).EditValue == null || ((BaseEdit)sender).EditValue.ToString() == String.Empty)
            {
                if (e.Value != null && e.Value.GetType() == typeof(KeyEventArgs))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
                return;
            }

            var variavel = ((List<BaseAtivoEntity>)le_ativos.Properties.DataSource);
            var ativoSelecionado = variavel.Where(x => x.numero_serie == ((BaseEdit)le_ativos).EditValue.ToString()).FirstOrDefault();

            if (ativoSelecionado == null)
            {
                GUI.AlertMessage("Não foi possível localizar o item digitado!");
                return;
            }

            // Rows are read again on every scan rather than cached, so each scan works against the
            // controller's current data.
            List<FinalizarSeparacaoEntity> list = new FinalizarSeparacaoController().RetriveAll(x => RAs.Contains(x.ra), null, false);

            var itemNaLista = new FinalizarSeparacaoController().SeparaAtivo(ativoSelecionado, list, true);

            // Clears the editor before refreshing, so the next scan starts empty whether or not
            // this one succeeded.
            LimparCombosDeBipagem(e);

            if (itemNaLista != null)
                refreshPanel();

            // A failed separation blanks the label instead of leaving the previous success
            // message.
            l_label.Text = itemNaLista != null ? "Equipamento '" + itemNaLista.equipamento + "' separado com sucesso!" : String.Empty;
        }

        private void LimparCombosDeBipagem(CloseUpEventArgs e)
        {
            ((BaseEdit)le_ativos).EditValue = null;
            e.Value = null;
            
        }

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
            this.SuspendLayout();
            // 
            // SeparacaoExpedicaoEmLote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 401);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SeparacaoExpedicaoEmLote";
            this.ShowIcon = false;
            this.Text = "";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
