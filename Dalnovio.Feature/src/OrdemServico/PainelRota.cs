/*
 * Shows a maximized form with a refresh button above a DevExpress grid whose rows come from
 * PainelRotaController.RetriveAll(). The constructor builds the button, grid, view and columns. It
 * then loads the data once and arranges the two controls in a two-row table layout. Only after
 * that does it apply the form's designer settings and attach the layout's control to the form.
 * Each later click of the button reloads the whole grid through the same method.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using static Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner;

namespace Dalnovio.Feature.OrdemServico
{
    public class PainelRota : Form
    {
        protected TableLayoutControlDesigner LayoutViewEdit { get;set; }

        private SimpleButton btn_atualizar { get; set; }

        private TableLayoutControlDesigner LayoutGeralResumo { get; set; }
        private GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }
        private GridColumn data { get; set; }
        private GridColumn periodo { get; set; }
        private GridColumn motorista { get; set; }
        private GridColumn os { get; set; }
        private GridColumn paciente { get; set; }
        private GridColumn produto { get; set; }
        private GridColumn municipio { get; set; }
        private GridColumn observacao { get; set; }
        private GridColumn servico { get; set; }


        /// <summary>
        /// Ignores sender and e, so the constructor can call it with nulls. Each call makes a new
        /// controller and binds its full result. BestFitColumns runs after binding so column widths
        /// match the newly loaded rows.
        /// </summary>
        private void RefreshPanel(object Sender,EventArgs e)
        {
            grid_resumo.UpdateUI(() =>
            {
                // Clears the old binding before assigning the new result.
                grid_resumo.DataSource = null;
                grid_resumo.DataSource = new PainelRotaController().RetriveAll();
                view_resumo.BestFitColumns();
                grid_resumo.Refresh();
            });
        }

        private IContainer components = null;

        public PainelRota()
        {
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.StartPosition = FormStartPosition.CenterScreen;

            btn_atualizar = Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh());
            btn_atualizar.Click += RefreshPanel;

            grid_resumo = GridControl().Create("Painel de Rota", DockStyle.Fill);
            view_resumo = GridView().Create(grid_resumo);
            // Even and odd rows keep the default background. Focused and selected rows use their
            // own background, and the focused row also gets a border color.
            view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            view_resumo.Appearance.FocusedRow.Options.UseBackColor = true;
            view_resumo.Appearance.SelectedRow.Options.UseBackColor = true;
            view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;
            view_resumo.OptionsSelection.EnableAppearanceFocusedRow = true;
            view_resumo.Appearance.FocusedRow.Options.UseBorderColor = true;


            // Each column is made visible right after it is created, so the on-screen order
            // follows these calls. Serviço appears third even though its field is declared last.
            data = GridView().CreateColumn(view_resumo, "Data Entrega", "data");
            data.Visible = true;

            periodo = GridView().CreateColumn(view_resumo, "Período", "periodo");
            periodo.Visible = true;

            servico = GridView().CreateColumn(view_resumo, "Serviço", "servico");
            servico.Visible = true;

            motorista = GridView().CreateColumn(view_resumo, "Motorista", "motorista");
            motorista.Visible = true;

            os = GridView().CreateColumn(view_resumo, "Ordem Serviço", "os");
            os.Visible = true;

            paciente = GridView().CreateColumn(view_resumo, "Paciente", "paciente");
            paciente.Visible = true;

            produto = GridView().CreateColumn(view_resumo, "Produto", "produto");
            produto.Visible = true;

            municipio = GridView().CreateColumn(view_resumo, "Município", "municipio");
            municipio.Visible = true;

            observacao = GridView().CreateColumn(view_resumo, "Observação", "observacao");
            observacao.Visible = true;

            // Data is loaded before layout and form setup, so the grid already holds rows when it
            // is placed.
            RefreshPanel(null, null);

            GetLayout();

            // Widths are fitted again once the grid sits in the layout.
            view_resumo.BestFitColumns();

            // Sets a 768x253 client size, but the following maximize means that size is seen only
            // when the window is restored.
            this.InitializeComponent();
            WindowState = FormWindowState.Maximized;

            this.Controls.Add(LayoutViewEdit.Layout);
        }

        public TableLayoutControlDesigner GetLayout()
        {
            // Row one holds the refresh button, placed with arguments 12 and 1. Row two holds the
            // grid.
            LayoutViewEdit.AddRows(2);

            LayoutViewEdit
                .GetRow()
                    .NewItem(btn_atualizar,12,1)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(grid_resumo)
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            // Returns the same layout instance; the constructor ignores this value.
            return LayoutViewEdit;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components only when it was created, then always lets the base form release
            // its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(768, 253);
            this.Name = "PainelRota";
            this.ShowIcon = false;
            this.Text = "Painel de Rota";
            this.ResumeLayout(false);
        }
    }
}
