/*
 * Modal dialog for picking a cancellation reason from those belonging to the current business
 * group. The reasons are loaded in the constructor and shown in a drop-down list headed by a blank
 * entry. Selecting a real entry and pressing OK stores its Guid in the public field motivo and
 * closes. Cancel closes and leaves motivo null, so callers read that field after the dialog
 * returns.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;
using Dalnovio.Feature;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class SelecionaMotivoCancel : System.Windows.Forms.Form
    {
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private List<MotivoCancelamentoEntity> listMotivo;

        private ComboBox cb_motivo;
        private SearchLookUpEdit le_motivo { get; set; }
        private SimpleButton btn_ok { get; set; }
        private SimpleButton btn_cancel { get; set; }

        /// <summary>
        /// Stays null unless OK was pressed with a non-blank reason selected.
        /// </summary>
        public Guid? motivo = null;

        private System.ComponentModel.IContainer components = null;

        public SelecionaMotivoCancel()
        {
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            Dalnovio.Feature.Negocio.MotivoCancelamentoController Controller = new MotivoCancelamentoController();
            try
            {
                var grupo = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
                // With no current group, Guid.Empty is used as the filter value.
                Guid t_grupo = grupo == null ? Guid.Empty : grupo.id;
                this.listMotivo = Controller.RetriveAll(x => x.id_grupoempresarial == t_grupo);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            this.cb_motivo = new ComboBox();
            this.cb_motivo.Font = new Font(this.cb_motivo.Font.FontFamily, 10);
            this.cb_motivo.DropDownStyle = ComboBoxStyle.DropDownList;
            // Binding reads the motivocancelamento Guid as the value and descricao as the shown
            // text; both are set before DataSource is assigned.
            this.cb_motivo.ValueMember = "motivocancelamento";
            this.cb_motivo.DisplayMember = "descricao";
            // The blank entry at index 0 is selected first; because its value is Guid.Empty, OK
            // refuses it until a real reason is chosen.
            this.listMotivo.Insert(0, new MotivoCancelamentoEntity { motivocancelamento = Guid.Empty, descricao = "" });
            this.cb_motivo.DataSource = listMotivo;
            
            this.btn_ok = LayoutControlComponentDesigner.Button().CreateSimpleButton("Selecionar");
            this.btn_cancel = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar");
            this.btn_ok.Click += new System.EventHandler(this.EventOkOnClick);
            this.btn_cancel.Click += new System.EventHandler(this.EventCalcelOnClick);

            GetLayout();
            InitializeComponent();
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// On no selection or the blank entry, a warning appears and the dialog stays open;
        /// otherwise the Guid is stored before closing.
        /// </summary>
        private void EventOkOnClick(object sender, EventArgs e)
        {
            if(this.cb_motivo.SelectedValue == null || (Guid)this.cb_motivo.SelectedValue == Guid.Empty)
            {
                MessageBox.Show("Selecione o motivo do cancelamento!", "Atenção");
            }
            else
            {
                this.motivo = (Guid)this.cb_motivo.SelectedValue;
                Close();
            }
        }

        /// <summary>
        /// Closes without touching motivo, which is still null.
        /// </summary>
        private void EventCalcelOnClick(object sender, EventArgs e)
        {
            Close();
        }        

        /// <summary>
        /// Two rows: the reason list across the first, then the two buttons side by side in the
        /// second.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(2);
            this.LayoutViewEdit.GetRow().NewItem(cb_motivo, 1, 12, 1, true).SetItemText("Motivo de Canlelamento", true, false).BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.btn_ok, 1, 6, 1, true).
                                                 BackToRow().NewItem(this.btn_cancel, 7, 6, 1, true).
                                                 BackToRow().BackToLayoutControl().Build();
            return this.LayoutViewEdit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed-size dialog centered on screen, with the minimize and maximize boxes disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(562, 232);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelecionaMotivoCancel";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Motivo de Cancelamento";
            this.ResumeLayout(false);
        }
    }
}
