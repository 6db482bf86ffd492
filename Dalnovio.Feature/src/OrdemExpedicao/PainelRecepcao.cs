/*
 * Lists expedition-order items whose situation is Aberta or Embarcado in a grid. The rows are
 * loaded either for a list of RA ids passed to the constructor or for establishments the user
 * picks in EstabelecimentoMultiSelect. RefreshPanel runs the SQL query, rebinds grid_resumo and
 * then calls AtualizaEquipamento, which fills the equipment lookup with just the assets that
 * appear in the loaded rows. Picking or scanning an equipment in le_equipamento, or pressing
 * Receber on a row, finds the matching order item, opens a Recepcao form for it and reloads the
 * grid. Reloads also come from the refresh button, the Shown event and a System.Timers.Timer
 * switched by the auto-refresh checkbox; closing the form disables and disposes that timer.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Componentes;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Viagem;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
namespace Dalnovio.Feature.OrdemExpedicao
{
    public class PainelRecepcao : Form
    {
        /// <summary>
        /// Created on first use by SelecionandoAtivo and AlteraStatus; both use it to fetch the
        /// order item whose ra_item matches the chosen grid row.
        /// </summary>
        private OrdemExpedicaoItemController Controller;
        private OrdemServicoController ControllerOS;
        private ViagemOrdemServicoController ControllerViagemOS;
        private ViagemController ControllerViagem;
        /// <summary>
        /// Set by the constructor only when a non-empty list is passed. RefreshPanel filters by
        /// these ids only when no establishment ids were chosen.
        /// </summary>
        private List<Guid> RAs { get; set; }
        /// <summary>
        /// Stays null until GetRefreshTimer builds it, so always read it through that method.
        /// </summary>
        protected System.Timers.Timer RefreshTimer { get; set; }
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_atualizar { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn estabelecimentosolicitante_descricao;
        private FiltroPesquisaOrdemExpedicao pesquisa;
        private DevExpress.XtraGrid.Columns.GridColumn estabelecimento_codigo;
        /// <summary>
        /// Read once from configuration in the constructor. It selects the column compared in the
        /// establishment query of RefreshPanel and decides whether the two establishment columns
        /// and search fields are added.
        /// </summary>
        public bool UtilizaEstabelecimentoSolicitante { get; }
        /// <summary>
        /// Parsed with bool.Parse from the stored string, whose default is "False"; a stored text
        /// that is not a boolean makes the constructor throw. It drives only the Paciente search
        /// field, because the grid column reads the setting again.
        /// </summary>
        public bool UtilizaPaciente { get; }
        private TableLayoutControlDesigner LayoutGeralResumo { get; set; }

        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }
        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn data { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn ordemexpedicao { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn ordemservico { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn situacaoOS { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn paciente { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn produto { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn cliente { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn contrato { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn serie { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn volume { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn situacao { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn lastupdate { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn componente { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumn romaneio { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumn veiculo { get; set; }
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1 { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumn acoes { get; set; }
        private void EventEditClick(object Sender, EventArgs e)
        {
        }

        #region atualização dos campos da grid
        /// <summary>
        /// Reloads the grid from the database. It uses the establishment branch when establishment
        /// ids are set, otherwise the RA branch, and then rebuilds the equipment lookup. It is
        /// reached from the refresh button, Shown, the timer, the row styling handler and after
        /// each reception.
        /// </summary>
        private void RefreshPanel(object Sender, EventArgs e)
        {
            string situacaoAberta = Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Aberta);
            // Despite its name, situacaoSeparado holds the description of Embarcado, so the query
            // matches Aberta and Embarcado rows.
            string situacaoSeparado = Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Embarcado);
            // The grid is cleared before either branch runs. If neither establishment ids nor RAs
            // are set, it stays empty after the reload.
            YodaExtensionControl.UpdateUI(grid_resumo, () => { grid_resumo.DataSource = null; });
            // Built before the emptiness check, but read only inside the first branch, where the
            // id string is non-empty.
            string wheres = "Any(array[" + arrays_ids_estabelecimentos + "])";
            if (!string.IsNullOrEmpty(arrays_ids_estabelecimentos))
            {
                YodaViewDTO<PainelExpedicaoEntity> DTO = new YodaViewDTO<PainelExpedicaoEntity>();
                DTO.Init();
                string readersql = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ReturnSelectPadrao(DTO);
                // The id string is spliced as-is into a PostgreSQL array literal and compared as
                // text. For example, with the setting on the clause ends in "and
                // estabelecimentosolicitante::text = Any(array[<ids>])", after situacao in the two
                // quoted descriptions and sinal = 1.
                readersql += " WHERE situacao in  (" + situacaoAberta.ToQuotedStr() + "," + situacaoSeparado.ToQuotedStr() + ")  and sinal = " + (1).ToString() + " and " + (UtilizaEstabelecimentoSolicitante ? "estabelecimentosolicitante" : "estabelecimento") + "::text = " + wheres;
                YodaExtensionControl.UpdateUI(grid_resumo, () => { grid_resumo.DataSource = YodaExtensionEntity.ParserFromReader(SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(readersql), DTO); });
            }
            else if (RAs != null && RAs.Count > 0)
            {
                var dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();

                var readersql = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ReturnSelectPadrao(dto);
                // With two RAs g1 and g2 this appends " WHERE (ra IN (q1,q2)) AND (sinal = 1) AND
                // (situacao IN (qA,qE))", where each q is the ToQuotedStr of the id or of the
                // Aberta/Embarcado description.
                readersql += string.Format(" WHERE (ra IN ({0})) AND (sinal = {1}) AND (situacao IN ({2}))",
                    string.Join(",", RAs.Select(ra => ra.ToQuotedStr())),
                    (short)1,
                    string.Join(",", new[] { SituacaoOrdemExpedicaoItem.Aberta, SituacaoOrdemExpedicaoItem.Embarcado }.Select(situacao => Enumerations.GetEnumDescription(situacao).ToQuotedStr())));
                YodaExtensionControl.UpdateUI(grid_resumo, () =>
                {
                    grid_resumo.DataSource = YodaExtensionEntity.ParserFromReader(
                        SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(readersql), dto);
                });
            }

            // Runs after rebinding so the column widths fit the new data.
            YodaExtensionControl.UpdateUI(grid_resumo, () => {
                view_resumo.BestFitColumns();
                grid_resumo.Refresh();
            });            

            // Must follow the rebinding because it reads grid_resumo.DataSource to pick which
            // assets to offer.
            AtualizaEquipamento();
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Reads settings, decides between the RA filter and establishment selection, and then
        /// builds every control, column, search field and layout. The layout is built before
        /// InitializeComponent, and the layout control is added last.
        /// </summary>
        public PainelRecepcao(List<Guid> ListaRA = null)
        {
            UtilizaEstabelecimentoSolicitante = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante);
            UtilizaPaciente = bool.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, false.ToString(), Aplicacoes.dalvanixLocacoes));

            // A non-empty RA list skips establishment selection entirely, leaving
            // arrays_ids_estabelecimentos null so RefreshPanel takes the RA branch.
            if (ListaRA != null && ListaRA.Count > 0)
                this.RAs = ListaRA;
            else
            {
                EstabelecimentoMultiSelect form = new EstabelecimentoMultiSelect();
                // The selection form is shown only when valid establishments exist and none were
                // already chosen, so a preset array_ids is used without asking.
                if (!form.sem_estabelecimento_valido && String.IsNullOrEmpty(form.array_ids))
                {
                    MiscelaniaExtensionForm.CallForm(form, false, false, true);
                }
                
                // With no establishment chosen, the constructor shows an alert and returns here,
                // before any of the controls below are created.
                if (string.IsNullOrEmpty(form.array_ids) || form.sem_estabelecimento_valido) {
                    GUI.AlertMessage("Não foi possível selecionar nenhum estabelecimento.");
                    return;
                } else {
                    // Stores the chosen ids; from now on, RefreshPanel filters by establishment.
                    YodaExtensionControl.UpdateUI(this, () => 
                    {
                        comEstabelecimento = true;
                        arrays_ids_estabelecimentos = form.array_ids;
                    });
                }
            }

            LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel();
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = true;

            btn_atualizar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh());
            // Manual refresh button; it reloads the grid immediately, whether or not a search
            // filter is active.
            btn_atualizar.Click += RefreshPanel;

            // Main grid; its rows are PainelExpedicaoEntity objects, which the styling handler and
            // the selection code depend on.
            grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Painel de Triagem");
            view_resumo = LayoutControlComponentDesigner.GridView().Create(grid_resumo, "");

            //configurando colunas visiveis
            #region
            view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            view_resumo.Appearance.FocusedRow.Options.UseBackColor = true;
            view_resumo.Appearance.SelectedRow.Options.UseBackColor = true;
            view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;
            view_resumo.OptionsSelection.EnableAppearanceFocusedRow = true;
            view_resumo.Appearance.FocusedRow.Options.UseBorderColor = true;

            // The third argument names the row field; the same names are used by the pesquisa
            // fields below.
            data = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Data Entrega", "data");
            data.Visible = true;

            ordemexpedicao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Ordem Expedição", "ordemexpedicao");
            ordemexpedicao.Visible = true;

            ordemservico = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "O.S", "ordemservico");
            ordemservico.Visible = true;

            situacaoOS = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Situação OS", "situacaoos");
            situacaoOS.Visible = true;
            
            // Reads the UtilizaPaciente setting again instead of using the property; with the
            // setting off, the paciente column stays null.
            if (bool.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, false.ToString(), Aplicacoes.dalvanixLocacoes)))
            {
                paciente = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Paciente", "paciente");
                paciente.Visible = true;
            }

            // Both establishment columns exist only with this setting on; otherwise those fields
            // remain null.
            if (UtilizaEstabelecimentoSolicitante)
            {
                estabelecimentosolicitante_descricao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Estabelec. Solic.", "estabelecimentosolicitante_descricao");
                estabelecimentosolicitante_descricao.Visible = true;

                estabelecimento_codigo = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Estabelec.", "estabelecimento_codigo");
                estabelecimento_codigo.Visible = true;
                estabelecimento_codigo.MinWidth = 40;
                estabelecimento_codigo.MaxWidth = 80;
            }

            produto = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Produto", "produto");
            produto.Visible = true;

            cliente = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Cliente", "cliente");
            cliente.Visible = true;

            contrato = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Contrato", "contrato_codigo");
            contrato.Visible = true;

            

            serie = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Série", "serie");
            serie.Visible = true;

            volume = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Volume", "volume");
            volume.Visible = true;

            romaneio = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Viagem", "romaneio");
            romaneio.Visible = true;

            veiculo = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Veículo", "veiculo");
            veiculo.Visible = true;

            componente = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Componente", "componente");
            componente.Visible = true;

            situacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Situação", "situacao");
            situacao.Visible = true;

            lastupdate = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Criação", "lastupdate");
            lastupdate.Visible = true;

            // Ações do grid
            acoes = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Ações", "acoes");
            acoes.Visible = true;

            // The actions column must always show its button and allow edit and focus, or the
            // Receber button cannot be clicked.
            acoes.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            acoes.OptionsColumn.AllowEdit = true;
            acoes.OptionsColumn.AllowFocus = true;            

            repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            repositoryItemButtonEdit1.AutoHeight = false;
            repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // The cell shows just the button; the text part cannot be typed into.
            repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            acoes.ColumnEdit = repositoryItemButtonEdit1;

            // Buttons[0] is the default button of a new RepositoryItemButtonEdit, turned into a
            // captioned Receber button.
            repositoryItemButtonEdit1.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            repositoryItemButtonEdit1.Buttons[0].Caption = "Receber";            
            // AlteraStatus acts on the focused row, not on the row carried by the click arguments.
            repositoryItemButtonEdit1.ButtonClick += AlteraStatus;

            #endregion

            //configurando equipamento bippado
            #region
            le_equipamento = LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("equipamento", "numero_serie", "Equipamento", null, "", "");
            le_equipamento.Properties.ContextImage = null;
            // The two AtualizaAtivo overloads are chosen by event type: KeyDown binds the
            // KeyEventArgs one and CloseUp the CloseUpEventArgs one.
            le_equipamento.KeyDown += AtualizaAtivo;
            le_equipamento.CloseUp += AtualizaAtivo;
            ce_autorefresh = LayoutControlComponentDesigner.CheckEdit().Create("Atualizar painel automaticamente");
            // Auto-refresh starts on; Painel_Shown copies this state to the timer.
            ce_autorefresh.Checked = true;
            #endregion

            // Runs for each painted cell. It reloads the grid when no data is bound, bolds the
            // focused row and colours rows by situation.
            view_resumo.RowCellStyle += (object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e) => {
                var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                // A missing data source triggers a full database reload from within painting; the
                // second check returns if that reload still left no data.
                if (view_resumo.DataSource == null)
                {
                    RefreshPanel(null, null);
                }
                if (view_resumo.DataSource == null)
                {
                    return;
                }
                var panelRow = view_resumo.GetRow(e.RowHandle) as PainelExpedicaoEntity;
                if (panelRow == null)
                {
                    return;
                }

                // A new Arial 10 font is created for every cell; the focused row gets the bold
                // style.
                e.Appearance.Font = e.RowHandle != view.FocusedRowHandle ? new Font("Arial", 10, FontStyle.Regular) : new Font("Arial", 10, FontStyle.Bold);
                // Aberta is yellow, Separado green and Embarcado blue; other situations keep the
                // default colour.
                if (panelRow.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Aberta))
                {
                    e.Appearance.BackColor = Color.LightYellow;
                }
                else if (panelRow.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Separado))
                {
                    e.Appearance.BackColor = Color.LightGreen;
                }
                else if (panelRow.situacao == Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Embarcado))
                {
                    e.Appearance.BackColor = Color.LightBlue;
                }
            };

            // Search fields over the grid view; the last argument is true for fields always
            // offered and follows the establishment and patient settings for the others.
            pesquisa = new FiltroPesquisaOrdemExpedicao(this, view_resumo)
                            .AddTexto("Ordem de Expedição", "ordemexpedicao", true)
                            .AddTexto("O.S", "ordemservico", true)
                            .AddTexto("Contrato", "contrato_codigo", true)
                            .AddTexto("Estabelecimento", "estabelecimento_codigo", UtilizaEstabelecimentoSolicitante)
                            .AddTexto("Estabelec. Solic.", "estabelecimentosolicitante_descricao", UtilizaEstabelecimentoSolicitante)
                            .AddTexto("Paciente", "paciente",  UtilizaPaciente)
                            .AddTexto("Cliente", "cliente", true)
                            .AddTexto("Série", "serie", true)
                            .AddTexto("Produto", "produto", true)
                            .AddData("Data", "data", true)
                            .AddTexto("Situação", "situacao", true)
                            .AddTexto("Viagem", "romaneio", true)
                            .AddTexto("Veículo", "veiculo", true);
            
            // GetLayout reads pesquisa, le_equipamento, ce_autorefresh, btn_atualizar and
            // grid_resumo, so it must run after all of them are created.
            GetLayout();
            InitializeComponent();
            this.Shown += Painel_Shown;
            this.FormClosing += Painel_FormClosing;
            this.WindowState = FormWindowState.Maximized;
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Sets up periodic refresh through YodaWorkerManager instead of the timer. It loads once,
        /// registers this form as a context and adds a permanent worker that calls RefreshPanel at
        /// the configured interval, defaulting to "30".
        /// </summary>
        private void RegistrandoEventos(object sender, EventArgs e)
        {
            RefreshPanel(Sender: null, e: null);
            AtualizaEquipamento();
            SimpleSingleton<Dalnovio.Framework.Yoda.YodaWorkerManager>.GetInstance().RegisterContext(this, () => true);
            var refreshWorker = new YodaWorkerBuilder(this)
                                     .SetMessage("Refresh de Página")
                                     .SetJob(() => RefreshPanel(Sender: null, e: null))
                                     .SetJobMode(YodaWorkerJobMode.Permanent, new ConfiguracoesController().getConfigurationInt(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, 30.ToString()))
                                     .Build();
            SimpleSingleton<Dalnovio.Framework.Yoda.YodaWorkerManager>.GetInstance().RegisterContextAction(refreshWorker);
            // The worker's state at build time is kept so that re-checking the box restores it,
            // while unchecking sets Stoped.
            var initialState = refreshWorker.JobState;
            ce_autorefresh.CheckedChanged += (_sender, _e) => refreshWorker.JobState = (_sender as DevExpress.XtraEditors.CheckEdit).Checked ? initialState : YodaWorkerState.Stoped;
        }

        /// <summary>
        /// Removes this form's context from YodaWorkerManager; called from Painel_FormClosing.
        /// </summary>
        private void DesregistrarContextos(object sender, FormClosingEventArgs e)
        {
            SimpleSingleton<Dalnovio.Framework.Yoda.YodaWorkerManager>.GetInstance().UnregisterContext(this);
        }

        /// <summary>
        /// Fills the equipment lookup with assets whose codigo equals the equipamento of some grid
        /// row. It does nothing while the grid has no data.
        /// </summary>
        private void AtualizaEquipamento()
        {
            if (grid_resumo.DataSource != null) // Verifica se grid_resumo.DataSource é nulo
            {
                // This loads every asset and then joins in memory; rows with null or empty
                // equipamento are left out. Join yields one asset per matching row, so two rows
                // with the same equipamento list that asset twice.
                var list_equipamentos = new Dalnovio.Framework.Yoda.YodaRepository<Dalnovio.Feature.Produto.BaseAtivoEntity>()
                                            .RetriveAll()
                                            .Join((from ra_item in ((List<PainelExpedicaoEntity>)grid_resumo.DataSource) where ra_item.equipamento != "" && ra_item.equipamento != null select ra_item),
                                             ativo => ativo.codigo,
                                             ra_item => ra_item.equipamento,
                                             (ativo, _) => ativo)
                                            .OrderBy(x => x.codigo)
                                            .ToList();

                // Only the lookup's item list changes; the typed or selected value is left as it
                // is.
                YodaExtensionControl.UpdateUI(le_equipamento, () => {                    
                    le_equipamento.Properties.DataSource = list_equipamentos;
                });
            }
        }

        /// <summary>
        /// Enter in the equipment box is routed to the close-up logic. The KeyEventArgs travels as
        /// the close-up Value so the other overload can tell a typed entry from a popup choice.
        /// </summary>
        private void AtualizaAtivo(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // The KeyEventArgs becomes e.Value here; the CloseUpEventArgs overload checks for
                // that type.
                AtualizaAtivo(sender, new CloseUpEventArgs(e));
            }
        }

        /// <summary>
        /// Este metodo é responsável por analisar e tentar encontrar a RA deste ativo selecionado. Caso encontrado,
        /// atualiza para o proximo ponto da expedição
        /// </summary>
        private void AtualizaAtivo(object sender, CloseUpEventArgs e)
        {
            // A real popup choice is copied into EditValue unless the popup was cancelled. An
            // Enter-key call skips this and uses whatever EditValue already holds.
            if (e.Value != null && e.Value.GetType() != typeof(System.Windows.Forms.KeyEventArgs))
            {

                if (e.CloseMode == PopupCloseMode.Cancel) { return; }
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = e.Value;
            }

            // An empty value ends the call; only an Enter-key call shows the not-found alert, and
            // a popup close with no value stays silent.
            if (((DevExpress.XtraEditors.BaseEdit)sender).EditValue == null || ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString() == String.Empty)
            {
                if(e.Value != null && e.Value.GetType() == typeof(System.Windows.Forms.KeyEventArgs))
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
            }
            else
            {
                // The box and the event value are cleared only after a reception was actually
                // opened.
                if (SelecionandoAtivo(e))
                    LimparCombosDeBipagem(e);
            }            
        }

        /// <summary>
        /// Setting e.Value to null also clears the value the popup would otherwise apply on close.
        /// </summary>
        private void LimparCombosDeBipagem(CloseUpEventArgs e)
        {
            le_equipamento.EditValue = null;
            e.Value = null;
        }

        /// <summary>
        /// Resolves the entered serial to an asset, finds the first grid row with that asset's
        /// codigo and opens Recepcao for its order item. Returns false with a message when any step
        /// finds nothing.
        /// </summary>
        private bool SelecionandoAtivo(CloseUpEventArgs e)
        {
            BaseAtivoEntity ativo;
            // TryResolverAtivoPorSerie returns false when it cannot resolve; ativo may still be
            // null after a true result, which the next check handles.
            if (!le_equipamento.TryResolverAtivoPorSerie("no cadastro de ativos", out ativo))
            {
                return false;
            }

            if (ativo == null)
            {
                GUI.ErrorMessage("Equipamento não localizado nas Ordens de recepção!");
                return false;
            }

            // If several rows carry the same equipment, the first one in grid order is used.
            var painel = ((List<PainelExpedicaoEntity>)view_resumo.DataSource)
                        .Where(x => x.equipamento == ativo.codigo)
                        .FirstOrDefault();
            if (painel == null)
            {
                GUI.ErrorMessage("Equipamento não localizado nas Ordens de recepção!");
                return false;
            }

            if (Controller == null)
                Controller = new OrdemExpedicaoItemController();

            if (ControllerOS == null)
                ControllerOS = new OrdemServicoController();

            // The order item is found by ra_item, so the grid row and the order item must share
            // that key.
            var ordemItem = Controller.RetriveOne(x => x.ra_item == painel.ra_item);
            Recepcao recepcao = new Recepcao(ordemItem);
            MiscelaniaExtensionForm.CallForm(recepcao, false, false, true);

             // RefreshPanel already rebuilds the equipment list, so the next call runs the join a
             // second time.
             RefreshPanel(null, null);
             AtualizaEquipamento();

            return true;
        }

        /// <summary>
        /// Handles the Receber button. It opens Recepcao for the focused row's order item and then
        /// reloads the grid; without a focused PainelExpedicaoEntity row it does nothing.
        /// </summary>
        private void AlteraStatus(object sender, EventArgs e)
        {
            if (Controller == null)
                Controller = new OrdemExpedicaoItemController();

            if (ControllerOS == null)
                ControllerOS = new OrdemServicoController();

            if (ControllerViagemOS == null)
                ControllerViagemOS = new ViagemOrdemServicoController();


            if (ControllerViagem == null)
                ControllerViagem = new ViagemController();

            var focused = view_resumo.GetFocusedRow() as PainelExpedicaoEntity;
            if (focused is null)
                return;

            var ordemItem = Controller.RetriveOne(x => x.ra_item == focused.ra_item);

            Recepcao recepcao = new Recepcao(ordemItem);
            MiscelaniaExtensionForm.CallForm(recepcao, false, false, true);

            // The grid and the equipment list are reloaded here.
            RefreshPanel(null, null);
            return;
        }


        #region layout e eventos
        /// <summary>
        /// Places the search field, equipment box, auto-refresh checkbox and refresh button in the
        /// first row and the grid in the second, then builds the layout control that the
        /// constructor adds to the form.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(2);
            this.LayoutViewEdit.GetRow()
                                .NewItem(this.pesquisa.Campo, 1, 3, 1, true).SetItemText("Pesquisar", true).BackToRow()
                                .NewItem(this.le_equipamento, 4, 3, 1, true).SetItemText("Equipamento", true).BackToRow()
                                .NewItem(ce_autorefresh, 7, 3, 1, true).SetSpacing(top: 20, bottom: 10).BackToRow()
                                .NewItem(this.btn_atualizar, 12, 1, 1, true)
                                .BackToRow()
                                .BackToLayoutControl().GetRow().NewItem(grid_resumo, 1, true).BackToRow().BackToLayoutControl().Build();

            return LayoutViewEdit;
        }
        
        /// <summary>
        /// Unregisters the worker context and stops the timer; GetRefreshTimer creates the timer if
        /// it does not exist yet, so the calls below never meet null.
        /// </summary>
        private void Painel_FormClosing(object sender, FormClosingEventArgs e)
        {
            DesregistrarContextos(sender, e);
            this.GetRefreshTimer().Enabled = false;
            this.GetRefreshTimer().Dispose();
        }

        /// <summary>
        /// First load happens when the form is shown, after construction. The timer is then
        /// switched on or off from the checkbox, and later checkbox changes keep the timer in step.
        /// </summary>
        private void Painel_Shown(object sender, EventArgs e)
        {
            RefreshPanel(null, null);
            AtualizaEquipamento();
            this.GetRefreshTimer().Enabled = ce_autorefresh.Checked;
            ce_autorefresh.CheckedChanged += (object _sender, EventArgs _e) =>
            {
                this.GetRefreshTimer().Enabled = (_sender as DevExpress.XtraEditors.CheckEdit).Checked;
            };
        }

        /// <summary>
        /// Builds the timer on first call with the configured period and the checkbox state, and
        /// returns the same instance afterwards.
        /// </summary>
        protected System.Timers.Timer GetRefreshTimer()
        {
            if (this.RefreshTimer == null)
            {
                RefreshTimer = new System.Timers.Timer();
                // The setting is in seconds; the default 30 gives 30000 ms.
                RefreshTimer.Interval = RefreshTimerPeriod() * 1000;
                RefreshTimer.Enabled = this.ce_autorefresh.Checked;
                // With no SynchronizingObject set, Elapsed is raised on a thread-pool thread, not
                // the UI thread.
                RefreshTimer.Elapsed += RefreshTimer_Elapsed;
            }
            return this.RefreshTimer;
        }

        /// <summary>
        /// Reads the setting each time it is called; the timer reads it once, when built.
        /// </summary>
        private int RefreshTimerPeriod()
        {
            return new ConfiguracoesController().getConfigurationInt(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, 30.ToString());
        }

        /// <summary>
        /// Periodic reload; skipped while the search has an active filter, so a filtered view is
        /// not reloaded by the timer.
        /// </summary>
        private void RefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.pesquisa.PossuiFiltroAtivo())
            {
            }
            else
                RefreshPanel(sender, e);
        }
        #endregion

        #region Codigo gerado automaticamente pelo designer do Visual Studio
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container; the timer is disposed in Painel_FormClosing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PainelRecepcao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "PainelRecepcao";
            this.Text = "Painel de Recepção";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Set to true once establishments are chosen in the constructor.
        /// </summary>
        public bool comEstabelecimento { get; set; }
        /// <summary>
        /// Establishment ids from EstabelecimentoMultiSelect, inserted verbatim into the array
        /// literal of the RefreshPanel query.
        /// </summary>
        public string arrays_ids_estabelecimentos { get; set; }
        private GridLookUpEdit le_equipamento { get; set; }
        private CheckEdit ce_autorefresh { get; set; }
    }
}
