/*
 * Shows a WinForms dialog with a start date, an end date and an export button, laid out through
 * TableLayoutControlDesigner. A click reads both dates and loads the RelatorioDeFaturaEntity rows
 * whose emissao falls between them through YodaRepository. It then passes that list to
 * MiscelaniaExportador.ToCell. The constructor has to create the controls before GetLayout places
 * them, and it adds the layout to Controls only after InitializeComponent has configured the form.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class RelatorioDeFatura : Form
    {
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        SimpleButton btn_gerar { get; set; }

        DateEdit de_inicio { get; set; }

        DateEdit de_final { get; set; }

        ButtonEdit be_path { get; set; }

        /// <summary>
        /// Holds the rows from the most recent export; each click replaces it.
        /// </summary>
        List<RelatorioDeFaturaEntity> list;

        private void EventGerarOnClick(Object Sender, EventArgs e)
        {
            this.ParserTo();

            // EditValue is an object; if either date is empty or is not a DateTime, the click does
            // nothing and shows no message.
            if (!(de_inicio.EditValue is DateTime) || !(de_final.EditValue is DateTime))
            {
                return;
            }

            // Both bounds are inclusive; if the end value carries a midnight time, an emissao
            // later on that same day falls outside the range.
            list = new YodaRepository<RelatorioDeFaturaEntity>().RetriveAll(x=>x.emissao >= (DateTime)de_inicio.EditValue && x.emissao <= (DateTime)de_final.EditValue);

            MiscelaniaExportador.ToCell(list);
        }

        private Boolean Validacao()
        {
            return true;
        }

        public RelatorioDeFatura()
        {
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.StartPosition = FormStartPosition.CenterScreen;
            btn_gerar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Exportar para Excel", null);
            btn_gerar.Click += EventGerarOnClick;
            de_inicio = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_final = LayoutControlComponentDesigner.DateEdit().Create(true);
            // GetLayout runs once the button and both date editors exist, since it places them;
            // its return value is not needed here.
            GetLayout();
            InitializeComponent();
            // This comes after InitializeComponent has set the form's size and title, so the
            // layout joins an already configured form.
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        public TableLayoutControlDesigner GetLayout()
        {
            // Three rows are added to match the three GetRow segments in the chain below, and
            // Build comes last, after every item is placed.
            LayoutViewEdit.AddRows(3);
            LayoutViewEdit
                .GetRow()
                .NewItem(btn_gerar, 9, 4, 1, true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(de_inicio, 1, 3, 1, true)
                .SetItemText("Início", true, false)
                .BackToRow()
                .NewItem(de_final, 4, 2, 1, true)
                .SetItemText("Fim", true, false)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()
                .NewItem(de_inicio, 1, 3, 1, true)
                .SetItemText("Início", true, false)
                .BackToRow()

                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;
        }

        private void ParserTo()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components starts as null and InitializeComponent never assigns it, so this guard
            // keeps Dispose from calling through a null reference.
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
            // Report_Faturamento
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "Report_Faturamento";
            this.ShowIcon = false;
            this.Text = "Relatório de Faturamento";
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components = null;


    }
}
