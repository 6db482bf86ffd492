/*
 * Shows a maximized, self-refreshing grid of expedition items and lets the user move each item
 * through its separation states by ticking two check columns. The constructor builds the grid, its
 * columns and the check editors, and places a refresh button above the grid. It then loads the
 * rows and starts a timer whose Elapsed event, like the button, calls RefreshPanel, which reloads
 * the grid through CarregarPainel. A click on either check editor runs EventEditClick, which
 * updates the row, loads the matching OrdemExpedicaoItemEntity by ra_item, changes its status
 * where the row's flags allow, saves it and reloads the grid. RowCellStyle colours rows by
 * situation, and closing the form stops and disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Feature.Configuracoes;
using DevExpress.Utils;
using System.Timers;
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using DevExpress.XtraEditors;
using System.Linq.Expressions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;


namespace Dalnovio.Feature.OrdemExpedicao
{
    public class PainelSeparacao : Form
    {
        /// <summary>
        /// Created lazily by GetRefreshTimer; code should go through that method rather than read
        /// this property, which stays null until the first call.
        /// </summary>
        protected System.Timers.Timer RefreshTimer { get; set; }
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private SimpleButton btn_atualizar { get; set; }
        private object Context { get; set; }
        private TableLayoutControlDesigner LayoutGeralResumo { get; set; }
        private GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }
        private GridColumn data { get; set; }
        private GridColumn ordemexpedicao { get; set; }
        private GridColumn ordemservico { get; set; }
        private GridColumn situacaoOS { get; set; }
        private GridColumn paciente { get; set; }
        private GridColumn produto { get; set; }
        private GridColumn volume { get; set; }
        private GridColumn situacao { get; set; }
        private GridColumn lastupdate { get; set; }
        private GridColumn componente { get; set; }

        public RepositoryItemCheckEdit repository_emseparacao { get; set; }
        public RepositoryItemCheckEdit repository_separado { get; set; }
        /// <summary>
        /// Replaced by a fresh controller on every check click, so it holds no state between
        /// clicks.
        /// </summary>
        private OrdemExpedicaoItemController Controller;

        public GridColumn romaneio { get; set; }
        public GridColumn emseparacao { get; set; }
        public GridColumn separado { get; set; }

        /// <summary>
        /// Shared Click handler for both check editors; it tells them apart by the editor's Text,
        /// which the constructor sets to the column's field name through Caption.
        /// </summary>
        private void EventEditClick(object Sender, EventArgs e)
        {

            try
            {
                // The focused row is read through the view, so a sorted, filtered or grouped view
                // still yields the item that was clicked.
                PainelExpedicaoEntity painel = view_resumo.GetRow(view_resumo.FocusedRowHandle) as PainelExpedicaoEntity;

                // Cancelled OS rows are rejected before the checkbox is flipped, so neither the
                // editor nor the stored item changes.
                if (painel.situacaoos == "Cancelada")
                {
                    Dalnovio.Common.Utils.GUI.AlertMessage("Não é possível alterar a Ordem de Expedição quando a OS estiver cancelada");
                    return;
                }

                ((DevExpress.XtraEditors.CheckEdit)Sender).Checked = !((DevExpress.XtraEditors.CheckEdit)Sender).Checked;
                
                // Any exception from here on, including reading status on a null item at the next
                // lookup, ends in the catch's generic alert instead of propagating.
                Controller = new OrdemExpedicaoItemController();

                // Compares against emseparacao.FieldName, so renaming that column's field also
                // changes which editor takes this branch.
                if ((((Control)((DevExpress.XtraEditors.CheckEdit)Sender)).Text == emseparacao.FieldName))
                {
                    painel.emseparacao = (((DevExpress.XtraEditors.CheckEdit)Sender)).Checked;

                    // An item already marked separated cannot lose its "em separação" flag here;
                    // the editor is flipped back and nothing is saved.
                    if (!painel.emseparacao && painel.separado )
                    {
                        ((DevExpress.XtraEditors.CheckEdit)Sender).Checked = !((DevExpress.XtraEditors.CheckEdit)Sender).Checked;
                        Dalnovio.Common.Utils.GUI.ErrorMessage("Este item só pode ser desmarcado pelo Painel de Expedição.");
                        return;
                    }
                }                
                else {
                    painel.separado = (((DevExpress.XtraEditors.CheckEdit)Sender)).Checked;
                }

                // The panel row only carries ra_item as the link to the stored item, so the status
                // decision below is made on the freshly loaded item, not on the grid row.
                OrdemExpedicaoItemEntity ordemItem = Controller.RetriveOne(x => x.ra_item == painel.ra_item);


                // Worked example: an Aberta item with Em Separação ticked becomes Separando;
                // ticking Separado next moves Separando to Separado; unticking Em Separação while
                // Separando returns it to Aberta. Ticking Separado on an Aberta item matches no
                // branch, so the item is saved with its status unchanged.
                if ((int)ordemItem.status == (int)SituacaoOrdemExpedicaoItem.Aberta &&  painel.emseparacao)
                {
                    ordemItem.status = SituacaoOrdemExpedicaoItem.Separando;
                }
                else if (ordemItem.status == SituacaoOrdemExpedicaoItem.Separado && !painel.separado)
                {
                    ((DevExpress.XtraEditors.CheckEdit)Sender).Checked = !((DevExpress.XtraEditors.CheckEdit)Sender).Checked;
                    Dalnovio.Common.Utils.GUI.ErrorMessage("Este item só pode ser desmarcado pelo Painel de Expedição.");
                    return;
                }
                else if(ordemItem.status == SituacaoOrdemExpedicaoItem.Separando && painel.separado)
                {
                    ordemItem.status = SituacaoOrdemExpedicaoItem.Separado;                  
                }
                else if(ordemItem.status == SituacaoOrdemExpedicaoItem.Separando && !painel.emseparacao )
                {
                    ordemItem.status = SituacaoOrdemExpedicaoItem.Aberta;                   
                }

                // Reached on every path that did not return early, so the item is written even
                // when no status branch matched.
                APIResultSet result = Controller.Update(ordemItem);
                if(result.HasError())
                {
                    Dalnovio.Common.Utils.GUI.ErrorMessage(result.Mensagem);
                }
                
                // The reload runs even after a failed update, replacing the in-memory flag changes
                // made above with the stored state.
                this.RefreshPanel(null, null);
            }
            catch
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Não foi possível localizar uma ordem de expedição válida");
            }                
        }

        /// <summary>
        /// Its (object, EventArgs) signature serves both the button's Click and the timer's
        /// Elapsed, since ElapsedEventArgs derives from EventArgs.
        /// </summary>
        private void RefreshPanel(object Sender, EventArgs e)
        {
            // Timer ticks reach this method on a thread-pool thread because no SynchronizingObject
            // is set, and the reload is handed to the grid's UpdateUI with CarregarPainel.
            this.grid_resumo.UpdateUI(this.CarregarPainel);
        }


        public PainelSeparacao() : base()
        {
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = true;


            this.btn_atualizar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh());


            btn_atualizar.Click += new System.EventHandler(this.RefreshPanel);


            this.grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Painel de Expedição");
            this.view_resumo = LayoutControlComponentDesigner.GridView().Create(grid_resumo);
            // Turning off the even/odd row back colours keeps alternating shading from competing
            // with the status colours set in RowCellStyle, while the focused row keeps its own
            // appearance.
            this.view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.FocusedRow.Options.UseBackColor = true;
            this.view_resumo.Appearance.SelectedRow.Options.UseBackColor = true;
            this.view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;
            this.view_resumo.OptionsSelection.EnableAppearanceFocusedRow = true;
            this.view_resumo.Appearance.FocusedRow.Options.UseBorderColor = true;

            // The third argument is the property name on PainelExpedicaoEntity, so these strings
            // must match the entity, for example "situacaoos" for the field read in
            // EventEditClick.
            this.data = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Data Entrega", "data");
            this.data.Visible = true;
                
            this.ordemexpedicao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Ordem Expedição", "ordemexpedicao");
            this.ordemexpedicao.Visible = true;

            this.ordemservico = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "O.S", "ordemservico");
            this.ordemservico.Visible = true;

            this.situacaoOS = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Situação OS", "situacaoos");
            this.situacaoOS.Visible = true;
                        
            this.paciente = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Paciente", "paciente");
            this.paciente.Visible = true;

            this.produto = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Produto", "produto");
            this.produto.Visible = true;

            this.volume = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Volume", "volume");
            this.volume.Visible = true;

            this.romaneio = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Viagem", "romaneio");
            this.romaneio.Visible = true;

            this.componente = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Componente", "componente");
            this.componente.Visible = true;

            this.situacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Situação", "situacao");
            this.situacao.Visible = true;

            this.lastupdate = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Criação", "lastupdate");
            this.lastupdate.Visible = true;            

            // Only the two check columns are explicitly made editable and focusable here, so their
            // editors can receive clicks.
            this.emseparacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Em Separação", "emseparacao");
            this.emseparacao.Visible = true;
            this.emseparacao.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            this.emseparacao.OptionsColumn.AllowEdit = true;
            this.emseparacao.OptionsColumn.AllowFocus = true;

            this.separado = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Separado", "separado");
            this.separado.Visible = true;
            this.separado.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            this.separado.OptionsColumn.AllowEdit = true;
            this.separado.OptionsColumn.AllowFocus = true;



            // ValueUnchecked = false makes an unticked box read as the bool false that the
            // entity's flags expect.
            this.repository_emseparacao = new RepositoryItemCheckEdit();
            this.repository_emseparacao.AutoHeight = false;
            this.repository_emseparacao.ValueUnchecked = false;
            this.repository_emseparacao.Click += new System.EventHandler(this.EventEditClick);
            // The caption is what the click handler compares against; the editors show the field
            // name as their caption text.
            this.repository_emseparacao.Caption = emseparacao.FieldName;
            emseparacao.ColumnEdit = repository_emseparacao;

            this.repository_separado = new RepositoryItemCheckEdit();
            this.repository_separado.AutoHeight = false;
            this.repository_separado.ValueUnchecked = false;
            this.repository_separado.Click += new System.EventHandler(this.EventEditClick);
            this.repository_separado.Caption = separado.FieldName;
            separado.ColumnEdit = repository_separado;

            // Runs for every painted cell. An empty DataSource triggers a reload from inside
            // painting, and each call builds a new Arial 10 font, bold only for the focused row.
            view_resumo.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler((sender, e) =>
             {
                 GridView View = sender as GridView;

                 if (view_resumo.DataSource == null)
                 {
                     RefreshPanel(null, null);
                 }

                 PainelExpedicaoEntity row = View.GetRow(e.RowHandle) as PainelExpedicaoEntity;
                 if (row == null)
                 {
                     return;
                 }

                 e.Appearance.Font = e.RowHandle != View.FocusedRowHandle ? new Font("Arial", 10, FontStyle.Regular):
                                                                            new Font("Arial", 10, FontStyle.Bold);

                 // Cancelled OS wins over item situation. Otherwise situacao is compared with the
                 // enum descriptions: Aberta yellow, Separado green, Separando orange.
                 if(row.situacaoos == "Cancelada")
                 {
                     e.Appearance.BackColor = Color.IndianRed;
                 }
                 else if(row.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Aberta))
                 {
                     e.Appearance.BackColor = Color.LightYellow;
                 }
                 else if(row.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Separado))
                 {
                     e.Appearance.BackColor = Color.LightGreen;
                 }
                 else if(row.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Separando))
                 {
                     e.Appearance.BackColor = Color.FromArgb(255, 201, 102);
                 }
                 else if(row.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Separado))
                 {
                     e.Appearance.BackColor = Color.LightBlue;
                 }
             });

            
            // GetLayout must run before its layout control is added at the end, and the first load
            // happens before the timer starts so the timer only ever refreshes.
            GetLayout();
            InitializeComponent();
            // Set after InitializeComponent so the maximized state overrides the designer's client
            // size.
            WindowState = FormWindowState.Maximized;
            RefreshPanel(null, null);
            
            this.Controls.Add(this.LayoutViewEdit.Layout);

            this.GetRefreshTimer().Enabled = true;

            // Stopping the timer on close keeps Elapsed from reloading a grid whose form is going
            // away.
            FormClosing += Painel_FormClosing;
        }

        /// <summary>
        /// Builds two rows on LayoutViewEdit, the refresh button in the first and the grid in the
        /// second, and returns the same designer the constructor later adds to Controls.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow()
            .NewItem(this.btn_atualizar, 12, 1, 1)
            .BackToRow()
            .BackToLayoutControl()
            .GetRow()
            .NewItem(this.grid_resumo, 1)
            .BackToRow()
            .BackToLayoutControl()
            .Build();

            return this.LayoutViewEdit;
        }

        private void Painel_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disabling before disposing stops further Elapsed events; RefreshTimer still points
            // at the disposed timer afterwards.
            this.GetRefreshTimer().Enabled = false;
            this.GetRefreshTimer().Dispose();
        }

        protected System.Timers.Timer GetRefreshTimer()
        {
            if (this.RefreshTimer == null)
            {
                this.RefreshTimer = new System.Timers.Timer();
                // The configured period is in seconds, so "30" becomes 30000 ms.
                this.RefreshTimer.Interval = this.RefreshTimerPeriod() * 1000; ;
                this.RefreshTimer.Enabled = false;
                this.RefreshTimer.Elapsed += new ElapsedEventHandler(this.RefreshPanel);
            }

            return this.RefreshTimer;
        }

        private int RefreshTimerPeriod()
        {
            // Passes "30" as the second argument to getConfigurationInt alongside the expedition
            // refresh-time setting.
            return new ConfiguracoesController().getConfigurationInt(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, "30");
        }

        #region Windows Form Designer generated code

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PainelSeparacao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "PainelSeparacao";
            this.Text = "Painel de Separação";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clearing DataSource before assigning the new list forces the grid to rebind even when
        /// the list has the same shape. Rows with a non-zero sinal, and items whose situacao equals
        /// the Embalado description, are left out, so packed items drop off the panel.
        /// </summary>
        private void CarregarPainel()
        {
            grid_resumo.DataSource = null; grid_resumo.DataSource = new PainelExpedicaoController().RetriveAll(x => x.sinal == 0 && x.situacao != Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Embalado));
            // Column widths are refitted after every reload, including timer reloads, so widths
            // follow the current data.
            view_resumo.BestFitColumns();
            grid_resumo.Refresh();
        }

        #endregion

    }
}
