/*
 * A WinForms dialog for finishing the separation of one shipping order. It loads that order's
 * separation rows into a summary grid and lets the user scan or pick equipment by serial number to
 * attach it to a row. When done, the user submits every row to finish the separation. Rows come
 * from FinalizarSeparacaoController into list_FinalizarSeparacao, which the grid shows directly.
 * The scan handler (AtualizaAtivo) and the remove button (RemoverEquipamento) change entries of
 * that same list and then refresh the grid. Removal is sent through ChamandoAPI, which runs
 * OrdemExpedicaoItemAlterarAPI and reports errors. Labels are printed by ImprimirEtiqueta, either
 * for every equipped row from the button or for one volume after a scan when the checkbox is
 * ticked.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Every controller except ControllerOE is created fresh at the point of use. All per-order
    /// state lives in list_FinalizarSeparacao.
    /// </summary>
    public class FinalizacaoDeSeparacao : Form
    {
        /// <summary>
        /// Controller da OE.
        /// </summary>
        private OrdemExpedicaoController ControllerOE { get; set; }

        /// <summary>
        /// Controller dos Itens da ordem de expedição
        /// </summary>
        private OrdemExpedicaoItemController ControllerOEItem { get; set; }

        /// <summary>
        /// Lista de itens dos quais de estoque diferente do sistema.
        /// </summary>
        private List<FinalizarSeparacaoEntity> list_FinalizarSeparacao { get; set; }

        /// <summary>
        /// Lista de itens dos quais de estoque diferente do sistema.
        /// </summary>
        private List<FinalizarSeparacaoEntity> listaEstoqueDiferente { get; set; }

        /// <summary>
        /// Layout do formulário
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        /// <summary>
        /// Only displays the current order number, because the constructor disables it.
        /// </summary>
        private SearchLookUpEdit le_ordemexpedicao { get; set; }
        /// <summary>
        /// Its data source is cast to List&lt;BaseAtivoEntity&gt; in AtualizaAtivo, and its edit
        /// value is matched against numero_serie.
        /// </summary>
        private GridLookUpEdit le_equipamento { get; set; }
        private SimpleButton btn_iniciar_finalizar_separacao { get; set; }
        private SimpleButton btn_imprimir_etiqueta_expedicao { get; set; }
        /// <summary>
        /// When checked, each successful scan prints a label for just the scanned row's volume
        /// instead of all volumes.
        /// </summary>
        private CheckEdit ck_imprimir_etiqueta_ao_escanear { get; set; }

        /// <summary>
        /// Entity do formulario.
        /// </summary>
        private OrdemExpedicaoEntity Current { get; set; }

        /// <summary>
        /// Grid de resumo do formulario
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }

        /// <summary>
        /// The columns below bind by field name to the item, equipamento, volume and remover
        /// members of the grid's row objects.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }

        private DevExpress.XtraGrid.Columns.GridColumn item { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn equipamento { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn volume { get; set; }
        /// <summary>
        /// Carries a glyph button whose click runs RemoverEquipamento for the focused row.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn remover { get; set; }

        /// <summary>
        /// Calls ImprimirEtiqueta with its default empty volume, which means print labels for every
        /// row that has equipment.
        /// </summary>
        private void EventImprimirOnClick(object Sender, EventArgs e)
        {
            ImprimirEtiqueta();
        }
        
        /// <summary>
        /// An empty a_volume builds a comma-separated list of the volumes of all equipped rows; any
        /// other value is printed alone. For example, equipped rows with volumes 3, 5 and 7 give
        /// "3,5,7".
        /// </summary>
        private void ImprimirEtiqueta(string a_volume = "")
        {
            // Only rows with equipment attached take part. The query is lazy, so it is evaluated
            // again by Count, Last and the foreach.
            var itens = list_FinalizarSeparacao.Where(x => x.equipamento != null);
            
            if (itens == null || itens.Count() == 0)
            {
                GUI.AlertMessage("Não existe item com equipamento.");
                return;
            }

            ConfiguracoesController configuracoesController = new ConfiguracoesController();
            var path = configuracoesController.RetornaPathInstalacao() + "nsjEstoque.exe";

            var lista_volumes = string.Empty;


            // The empty default marks the print-all path from the button; scans pass a single
            // volume.
            if (a_volume == string.Empty)
            {
                // The last element decides where the separator stops, so no comma is appended
                // after the final volume.
                var last = itens.Last();

                foreach (var item in itens)
                {
                    lista_volumes += item.volume_numero;
                    if (!item.Equals(last))
                    {
                        lista_volumes += ",";
                    }
                }
                
            }
            else         
                lista_volumes = a_volume;

            // The controller receives either the comma-separated list or the single volume string.
            FinalizarSeparacaoController finalizarSeparacaoController = new FinalizarSeparacaoController();
            finalizarSeparacaoController.ImprimirEtiqueta(lista_volumes);            
        }

        /// <summary>
        /// Designer container; Dispose releases it only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Construtor do formulário.
        /// </summary>
        /// <param name="a_entity">Entidade a ser exibida no formulário.</param>
        public FinalizacaoDeSeparacao(OrdemExpedicaoEntity a_entity)
        {
            this.Current = a_entity;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.StartPosition = FormStartPosition.CenterScreen;
            
            // Loads orders with status up to Separado as the lookup's items. The lookup shows only
            // the current order because it is disabled.
            this.ControllerOE = new OrdemExpedicaoController();
            List<OrdemExpedicaoEntity> lista = ControllerOE.RetriveAll
            (x => x.status <= SituacaoOrdemExpedicao.Separado, y => y.numero.ToString(), false);

            this.le_ordemexpedicao = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEditManually("expedicao", "numero", "Número", lista, "", "");

            // Disabled so the user cannot switch orders; the whole form works on a_entity's ra.
            this.le_ordemexpedicao.Enabled = false;

            // The rows of this order, selected by ra. The grid, the scan handler, the remove
            // handler and the finish action all share this one list.
            this.list_FinalizarSeparacao = new FinalizarSeparacaoController().
                RetriveAll(x => x.ra == a_entity.ra, null, false);

            // The controller takes a list of RAs, so the single order is wrapped in a one-element
            // list; the batch form passes several.
            var lstRa = new List<Guid>();
            lstRa.Add(a_entity.ra);
            var equipamentos = new FinalizarSeparacaoController().RecuperaEquipamentosParaSeparar(lstRa, false);

            // Keyed by numero_serie, with the codigo column shown in the popup.
            this.le_equipamento = LayoutControlComponentDesigner.LookUpEdit()
                .CreateGridLookUpEdit("ativo", "numero_serie", "Num. Série", equipamentos, "codigo", "Código");
            // KeyDown binds to the KeyEventArgs overload of AtualizaAtivo, which reacts only to
            // Return. CloseUp binds to the CloseUpEventArgs overload.
            le_equipamento.KeyDown += AtualizaAtivo;
            le_equipamento.CloseUp += AtualizaAtivo;

            this.btn_iniciar_finalizar_separacao = LayoutControlComponentDesigner.Button()
                .CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), " Finalizar Separação");

            this.btn_imprimir_etiqueta_expedicao = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            this.ck_imprimir_etiqueta_ao_escanear = LayoutControlComponentDesigner.CheckEdit().Create("");
            btn_imprimir_etiqueta_expedicao.Text = "Imprimir Etiqueta de Expedição";
            btn_imprimir_etiqueta_expedicao.Click += EventImprimirOnClick;
            // Submits the whole list and closes the form on success.
            this.btn_iniciar_finalizar_separacao.Click += Event_Iniciar_Finalizar_OnClick;

            //GridControl e GridView Resumo.
            this.grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Picking", System.Windows.Forms.DockStyle.Fill);
            this.view_resumo = LayoutControlComponentDesigner.GridView().Create(this.grid_resumo, "");

            this.item = LayoutControlComponentDesigner.GridView()
                .CreateColumn(this.view_resumo, "Produto", "item");

            this.item.Visible = true;

            this.equipamento = LayoutControlComponentDesigner.GridView()
                .CreateColumn(this.view_resumo, "Equipamento", "equipamento");

            this.equipamento.Visible = true;

            this.volume = LayoutControlComponentDesigner.GridView()
                .CreateColumn(this.view_resumo, "Volume", "volume");

            this.volume.Visible = true;

            this.remover = LayoutControlComponentDesigner.GridView()
                .CreateColumn(this.view_resumo, " ", "remover");

            this.remover.Visible = true;

            // The button is always shown and the column is editable and focusable; otherwise the
            // glyph click would not reach ButtonClick.
            this.remover.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.remover.OptionsColumn.AllowEdit = true;
            this.remover.OptionsColumn.AllowFocus = true;

            RepositoryItemButtonEdit repositoryItemButtonEditEx = new RepositoryItemButtonEdit();
            repositoryItemButtonEditEx = new RepositoryItemButtonEdit();
            repositoryItemButtonEditEx.AutoHeight = false;
            repositoryItemButtonEditEx.Name = "repositoryItemButtonEdit1";
            // Disabling the text editor leaves the cell as a button only.
            repositoryItemButtonEditEx.TextEditStyle = TextEditStyles.DisableTextEditor;
            repositoryItemButtonEditEx.Buttons[0].Kind = ButtonPredefines.Glyph;
            repositoryItemButtonEditEx.Buttons[0].Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().RemoveButton();
            // Clicking the glyph removes equipment from the focused row.
            repositoryItemButtonEditEx.ButtonClick += RemoverEquipamento;

            this.remover.ColumnEdit = repositoryItemButtonEditEx;

            // The grid is bound to the list itself, not a copy; RemoverEquipamento reads the
            // focused row object from the view.
            this.grid_resumo.DataSource = list_FinalizarSeparacao;
            this.view_resumo.RefreshData();
            this.view_resumo.GridControl.UpdateUI(() =>
            {
                view_resumo.BestFitColumns();
            });

            ///Tratando o uso do componente em thread diferente da principal.
            le_ordemexpedicao.EditValue = a_entity.numero;

            le_ordemexpedicao.UpdateUI(() =>
            {
                le_ordemexpedicao.Refresh();
            });

            ///Geração do layout.
            this.GetLayout();
            ///Inicialização do componentes do layout.
            InitializeComponent();
            ///Adicionado layout ao formulário.
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Detaches equipment from the focused row. It clears the matching list entry locally, then
        /// sends the change with a null equipment and separarequipamento set.
        /// </summary>
        private void RemoverEquipamento(object sender, EventArgs e)
        {
            // The focused row object is taken from the view, so sorting or filtering the grid
            // does not change which row is acted on.
            var focusedrow = (FinalizarSeparacaoEntity)this.view_resumo.GetFocusedRow();

            // Rows without equipment have nothing to detach, so the click does nothing.
            if(focusedrow.equipamento != null)
            {
                // Looks up the entry by ra_item in the bound list; if several share it,
                // FirstOrDefault takes the first.
                var entity = list_FinalizarSeparacao.
                                Where(x => x.ra_item == focusedrow.ra_item).FirstOrDefault();

                entity.equipamento = null;
                entity.equipamento_id = null;

                OrdemExpedicaoItemAlterarAPI api = new OrdemExpedicaoItemAlterarAPI();
                api.ra_item = focusedrow.ra_item;
                api.ra = focusedrow.ra;
                api.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                api.equipamento = (Guid?)null;
                // Sending a null equipment together with separarequipamento true is how detachment
                // is expressed to the API.
                api.separarequipamento = true;

                // On success ChamandoAPI refreshes the grid so the cleared cell shows.
                this.ChamandoAPI(api);
            }            
        }

        /// <summary>
        /// Wraps the key event in a CloseUpEventArgs whose Value is the KeyEventArgs itself. That
        /// is how the other overload tells a typed Return apart from a popup selection.
        /// </summary>
        private void AtualizaAtivo(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.AtualizaAtivo(sender, new CloseUpEventArgs(e));
            }
        }

        /// <summary>
        /// For a popup close, the chosen value is copied into the editor unless the popup was
        /// cancelled. For a keyboard Return, Value is the KeyEventArgs, so the typed text already
        /// in the editor is used.
        /// </summary>
        private void AtualizaAtivo(object sender, CloseUpEventArgs e)
        {
            if (e.Value != null && e.Value.GetType() != typeof(KeyEventArgs))
            {
                if (e.CloseMode == PopupCloseMode.Cancel)
                    return;

                ((BaseEdit)sender).EditValue = e.Value;
            }

            // An empty editor warns only on the keyboard path; a popup closed with nothing chosen
            // returns silently.
            if (((BaseEdit)sender).EditValue == null || ((BaseEdit)sender).EditValue.ToString() == String.Empty)
            {
                if (e.Value != null && e.Value.GetType() == typeof(KeyEventArgs))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
                return;
            }

            // Matches the editor text against numero_serie in the lookup's own data source, so
            // only listed candidates can be separated.
            var variavel = ((List<BaseAtivoEntity>)le_equipamento.Properties.DataSource);
            var ativoSelecionado = variavel.Where(x => x.numero_serie == ((BaseEdit)le_equipamento).EditValue.ToString()).FirstOrDefault();

            if (ativoSelecionado == null)
            {
                GUI.AlertMessage("Não foi possível localizar o item digitado!");
                return;
            }
            // SeparaAtivo works on the shared list; a non-null result is used as the row that
            // received the equipment, and its volume is what gets printed.
            var separarativo = new FinalizarSeparacaoController().SeparaAtivo(ativoSelecionado, list_FinalizarSeparacao, false);
            if (separarativo != null)
            {
                grid_resumo.Refresh();
                view_resumo.BestFitColumns();
                // Prints only that row's volume, not the full list.
                if (ck_imprimir_etiqueta_ao_escanear.Checked)
                {
                    ImprimirEtiqueta(separarativo.volume_numero);
                }
            }

            // Reached after both a successful and a failed separation, so the editor is always
            // cleared for the next scan.
            LimparCombosDeBipagem(e);
        }
        /// <summary>
        /// Clears the editor, and nulls the event value so the closing popup does not write the
        /// chosen value back.
        /// </summary>
        private void LimparCombosDeBipagem(CloseUpEventArgs e)
        {
            ((BaseEdit)le_equipamento).EditValue = null;
            e.Value = null;
        }

        /// <summary>
        /// Keyboard-only variant that matches by codigo rather than numero_serie. It attaches the
        /// equipment to the first row of the same product that has no equipment yet.
        /// </summary>
        private void AtualizaListaFinalizaAtivos(object sender, EventArgs e)
        {
            // The event argument is cast to KeyEventArgs, so this handler expects key events.
            if (((BaseEdit)le_equipamento).EditValue != null
                && ((BaseEdit)le_equipamento).EditValue.ToString() != string.Empty
                && ((KeyEventArgs)e).KeyData == Keys.Return)
            {
                var ativoSelecionado = ((List<BaseAtivoEntity>)le_equipamento.Properties.DataSource).
                    Where(x => x.codigo == ((BaseEdit)le_equipamento).EditValue.ToString()).FirstOrDefault();

                var itemSelecionado = list_FinalizarSeparacao.Where(x => x.produto_id == ativoSelecionado.produto &&
                        x.equipamento_id == null).FirstOrDefault();

                if (itemSelecionado != null && ativoSelecionado != null)
                {
                    // Rows whose ra_item_status is not 2 are refused with a message, and nothing
                    // is changed.
                    if (itemSelecionado.ra_item_status != 2)
                    {
                        GUI.AlertMessage("Só é possível separar o equipamento dos Itens das Ordens de Expedição separadas");
                        return;
                    }

                    itemSelecionado.equipamento_id = ativoSelecionado.objetoservicobase;
                    itemSelecionado.equipamento = ativoSelecionado.codigo;

                    OrdemExpedicaoItemAlterarAPI api = new OrdemExpedicaoItemAlterarAPI();
                    api.ra_item = itemSelecionado.ra_item;
                    api.ra = itemSelecionado.ra;
                    api.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                    api.equipamento = itemSelecionado.equipamento_id;
                    api.separarequipamento = true;

                    // A label is printed only when the API call succeeded and the checkbox is
                    // ticked.
                    if (this.ChamandoAPI(api) && ck_imprimir_etiqueta_ao_escanear.Checked)
                    {
                        ImprimirEtiqueta(itemSelecionado.volume_numero);
                    }

                    ((BaseEdit)le_equipamento).EditValue = null;
                }
            }
        }

        /// <summary>
        /// Sends the entire list to FinalizarSeparacao. An error shows its message and keeps the
        /// form open; success shows a confirmation and closes it.
        /// </summary>
        private void Event_Iniciar_Finalizar_OnClick(object sender, EventArgs e)
        {
            APIResultSet result = new APIResultSet();
            using (FinalizarSeparacaoController finalizarSeparacaoController = new FinalizarSeparacaoController())
            {
                result = finalizarSeparacaoController.FinalizarSeparacao(list_FinalizarSeparacao);
            }

            if (result.HasError())
            {
                GUI.AlertMessage(result.Mensagem);
                return;
            }

            GUI.InfoMessage("Processamento realizado com sucesso");

            this.Close();
        }

        /// <summary>
        /// Runs one item change and returns false after showing the message on error. On success it
        /// refreshes the grid so in-place edits to list entries become visible.
        /// </summary>
        private bool ChamandoAPI(OrdemExpedicaoItemAlterarAPI a_OrdemExpedicaoItemAlterarAPI)
        {
            APIResultSet api = new APIResultSet();
            using (APIController controller = new APIController(null, null))
            {
                api = controller.ExecuteAPI(a_OrdemExpedicaoItemAlterarAPI);
            }

            if (api.HasError())
            {
                GUI.AlertMessage(api.Mensagem);
                return false;
            }

            grid_resumo.Refresh();
            view_resumo.BestFitColumns();

            return true;
        }


        /// <summary>
        /// Configuração do layout dos componentes da tela
        /// </summary>
        /// <returns>TableLayoutControl</returns>
        public TableLayoutControlDesigner GetLayout()
        {
            // Six rows, one per control, in order: order, equipment, checkbox, finish button,
            // print button and grid.
            this.LayoutViewEdit.AddRows(6);

            this.LayoutViewEdit.GetRow().NewItem(this.le_ordemexpedicao, 1, 12, 1, true)
                .SetItemText("Ordem Expedição", true, false).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.le_equipamento, 1, 12, 1, true).SetItemText("Equipamento", true, false).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.ck_imprimir_etiqueta_ao_escanear, 1, 11, 1, false)
                .SetItemText("Imprimir etiqueta ao escanear o equipamento", true, false).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.btn_iniciar_finalizar_separacao, 1, 12, 1, true).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.btn_imprimir_etiqueta_expedicao, 1, 12, 1, true).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.grid_resumo, 1, 12, 1, true).BackToRow().BackToLayoutControl().Build();

            return LayoutViewEdit;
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
            // FinalizacaoDeSeparacao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 551);
            this.Name = "FinalizacaoDeSeparacao";
            this.ShowIcon = false;
            this.Text = "Início de Separação";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
