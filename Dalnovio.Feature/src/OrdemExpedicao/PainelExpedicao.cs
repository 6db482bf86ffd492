/*
 * Shows a maximised panel of dispatch-order item rows read with a SQL query. The rows come either
 * from establishments picked in a selection dialog or from a list of record ids given to the
 * constructor. RefreshPanel is the single reload path: the buttons, the Enter key, the timer, the
 * editors and every action call it. Check boxes in the grid move an item between open, separating
 * and separated and save it at once. The main action button's caption is set from the focused row
 * and later decides what Call_FinalizacaoDeSeparacao does. An optional tab counts the loaded rows
 * per product.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Viagem;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Veiculo;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Builds every control in code: the constructor creates the editors, columns and menus,
    /// GetLayout places them, and the Shown handler runs the first query and starts the timer.
    /// </summary>
    public class PainelExpedicao : Form
    {
        #region CONSTANTES

        /// <summary>
        /// Lazily created and then reused; EventEditClick replaces it with a new instance on every
        /// check-box click.
        /// </summary>
        private OrdemExpedicaoItemController Controller;
        /// <summary>
        /// Created on demand in Call_FinalizacaoDeSeparacao and replaced on each Call_ImprimirAF.
        /// </summary>
        private OrdemExpedicaoController ControllerOE;

        /// <summary>
        /// Created only when UtilizaEstabelecimentoSolicitante is on, so it stays null otherwise.
        /// </summary>
        private GridColumn estabelecimentosolicitante_descricao;
        private GridColumn estabelecimento_codigo;

        private BarManager bm_manager;
        /// <summary>
        /// Drop-down menu of btn_OutrasOpcoes that holds the undo-confirmation and batch-separation
        /// items.
        /// </summary>
        private PopupMenu pm_action;

        /// <summary>
        /// Field names of the product tree columns; the node value arrays in FillTreeListProdutos
        /// must follow this same order of id, specification and quantity.
        /// </summary>
        private const string colIdProduto = "id";
        private const string colSpecProduto = "especificacao";
        private const string colQuantidade = "quantidade";

        #endregion

        #region PROPRIEDADES
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        /// <summary>
        /// Strip that holds the finish, print and more-options buttons, placed as one item in the
        /// filter row.
        /// </summary>
        public GroupControl gc_header_menu { get; private set; }
        private SimpleButton btn_atualizar { get; set; }
        private SimpleButton btn_filtrar { get; set; }
        private TextEdit te_filtro { get; set; }
        /// <summary>
        /// Its caption is rewritten by UpdateActionsButton and then compared as text in
        /// Call_FinalizacaoDeSeparacao to choose the action, so the captions in both places must
        /// match exactly.
        /// </summary>
        private SimpleButton btn_finalizarSeparacao { get; set; }
        private SimpleButton btn_imprimiretiqueta { get; set; }

        /// <summary>
        /// Enabled only when the focused row is packed and its service order is not cancelled.
        /// </summary>
        BarButtonItem btn_DesfazerConfirmacao { get; set; }
        BarButtonItem btn_SeparacaoEmLote { get; set; }

        private DropDownButton btn_OutrasOpcoes { get; set; }
        private CheckEdit ce_autorefresh { get; set; }

        /// <summary>
        /// Assigned nowhere in this class.
        /// </summary>
        private Object Context { get; set; }
        private TableLayoutControlDesigner LayoutGeralResumo { get; set; }
        private GridControl grid_OrdemExpedicao { get; set; }
        private GridView view_OrdemExpedicao { get; set; }
        private GridColumn data { get; set; }
        private GridColumn ordemexpedicao { get; set; }
        private GridColumn ordemservico { get; set; }
        private GridColumn situacaoOS { get; set; }
        private GridColumn paciente { get; set; }
        private GridColumn cliente { get; set; }
        private GridColumn produto { get; set; }
        private GridColumn serie { get; set; }
        private GridColumn volume { get; set; }
        private GridColumn situacao { get; set; }
        private GridColumn lastupdate { get; set; }
        private GridColumn observacao { get; set; }
        private GridColumn montagens { get; set; }
        public RepositoryItemCheckEdit repository_emseparacao { get; set; }
        public RepositoryItemCheckEdit repository_separado { get; set; }
        /// <summary>
        /// Created only when AF printing is on; it writes the selecao flag that Call_ImprimirAF
        /// reads.
        /// </summary>
        public RepositoryItemCheckEdit repository_selecao { get; set; }
        public GridColumn romaneio { get; set; }
        public GridColumn veiculo { get; set; }
        public GridColumn emseparacao { get; set; }
        public GridColumn separado { get; set; }
        public GridColumn manutencao { get; set; }
        public GridColumn selecao { get; set; }
        private GridColumn contrato_codigo { get; set; }

        /// <summary>
        /// Set with arrays_ids_estabelecimentos when establishments come from the selection dialog.
        /// </summary>
        public bool comEstabelecimento { get; set; }
        /// <summary>
        /// Comma-separated id list from the selection dialog, placed as is inside a SQL array
        /// literal by RefreshPanel; when it is set, RefreshPanel ignores RAs.
        /// </summary>
        public string arrays_ids_estabelecimentos { get; set; }
        /// <summary>
        /// Record ids given to the constructor; RefreshPanel uses them only when no establishment
        /// list is set.
        /// </summary>
        private List<Guid> RAs { get; set; }
        /// <summary>
        /// Chooses whether RefreshPanel filters on the requesting establishment or on the
        /// establishment column, and whether the two establishment columns are created.
        /// </summary>
        public bool UtilizaEstabelecimentoSolicitante { get; }

        #region Timer
        /// <summary>
        /// Created lazily by GetRefreshTimer; read it only through that method.
        /// </summary>
        protected System.Timers.Timer RefreshTimer { get; set; }
        #endregion

        /// <summary>
        /// True only until the first Shown refresh, so columns are best-fitted once and later
        /// reloads keep the widths the user set.
        /// </summary>
        private bool RedimensionarColunas { get; set; }

        private bool MostrarDetalhes { get; set; }

        private bool MostrarMontagem { get; set; }

        /// <summary>
        /// Refresh interval in seconds for the worker built in RegistrandoEventos; the timer reads
        /// the same setting on its own through RefreshTimerPeriod.
        /// </summary>
        private int TempoLimiteAtualizacaoExpedicao = 30;

        // Area de Detalhes
        private XtraTabControl tc_detalhe { get; set; }
        private XtraTabPage tp_produtos { get; set; }
        private DevExpress.XtraTreeList.TreeList tl_produtos { get; set; }

        #endregion


        #region CONSTRUTOR
        /// <summary>
        /// With a non-empty ListaRA, rows are limited to those record ids; otherwise the user picks
        /// establishments. If no valid selection comes back, the constructor returns before any
        /// control or layout is built.
        /// </summary>
        public PainelExpedicao(List<Guid> ListaRA = null)
        {
            RedimensionarColunas = true;
            MostrarDetalhes = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.MostrarDetalhesPainelExpedicao);
            MostrarMontagem = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.MostrarMontagemPainelExpedicao);
            // Parsed with Boolean.Parse from a default of "False"; it switches the print button,
            // the selection column and its editor between label printing and AF printing.
            Boolean UtilizaImpressaoAF = Boolean.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaImpressaoAF, "False", Aplicacoes.dalvanixLocacoes));
            UtilizaEstabelecimentoSolicitante = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante);

            if (ListaRA != null && ListaRA.Count > 0) RAs = ListaRA;
            else
            {
                EstabelecimentoMultiSelect form = new EstabelecimentoMultiSelect();

                // The dialog is opened only when it did not already report a missing valid
                // establishment and has no ids yet.
                if (!form.sem_estabelecimento_valido && String.IsNullOrEmpty(form.array_ids))
                {
                    form.CallForm(false, false, true);
                }

                if (String.IsNullOrEmpty(form.array_ids) || form.sem_estabelecimento_valido)
                {
                    return;
                }

                // Both flags are assigned through UpdateUI and drive the establishment branch in
                // RefreshPanel.
                this.UpdateUI(() =>
                {
                    comEstabelecimento = true;
                    arrays_ids_estabelecimentos = form.array_ids;
                });
            }

            LayoutViewEdit = new TableLayoutControlDesigner();
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = true;

            te_filtro = LayoutControlComponentDesigner.TextEdit().Create(true);
            // Enter in the filter box reloads at once, the same as the search button.
            te_filtro.KeyDown += (Object Sender, KeyEventArgs e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    RefreshPanel(null, null);
                }
            };



            gc_header_menu = LayoutControlComponentDesigner.GroupControl().Create(a_height: 20, a_width: 500);
            gc_header_menu.Dock = DockStyle.Top;

            btn_atualizar = LayoutControlComponentDesigner.Button().CreateSimpleButton(ResourceImage.GetInstance().ViewForm().Refresh());
            btn_atualizar.Click += RefreshPanel;

            btn_filtrar = LayoutControlComponentDesigner.Button().CreateSimpleButton(ResourceImage.GetInstance().ViewForm().Find());
            // The search button runs the same reload as the refresh button; the filter text is
            // read inside RefreshPanel.
            btn_filtrar.Click += RefreshPanel;

            btn_finalizarSeparacao = LayoutControlComponentDesigner.Button().CreateSimpleButton("Finalizar Separação", Call_FinalizacaoDeSeparacao);
            btn_finalizarSeparacao.Width = 170;
            btn_finalizarSeparacao.AutoWidthInLayoutControl = true;

            // Chooses both the caption and the handler, so the button either prints AF documents
            // for the selected rows or prints one label for the focused row.
            btn_imprimiretiqueta = UtilizaImpressaoAF ? LayoutControlComponentDesigner.Button().CreateSimpleButton("Imprimir AF", Call_ImprimirAF)
                                        : LayoutControlComponentDesigner.Button().CreateSimpleButton("Imprimir Etiqueta", Call_ImprimirEtiqueta);
            btn_imprimiretiqueta.AutoWidthInLayoutControl = true;
            btn_imprimiretiqueta.Width = 170;

            btn_OutrasOpcoes = LayoutControlComponentDesigner.Button().CreateDropDownButton();
            btn_OutrasOpcoes.Width = 37;
            btn_OutrasOpcoes.AutoWidthInLayoutControl = true;

            bm_manager = LayoutControlComponentDesigner.BarManager().Create();
            pm_action = LayoutControlComponentDesigner.PopupMenu().Create(this.bm_manager);

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, btn_finalizarSeparacao);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, btn_imprimiretiqueta);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, btn_OutrasOpcoes);

            btn_OutrasOpcoes.ToolTip = "Outras Opções";

            btn_OutrasOpcoes.DropDownControl = pm_action;

            // The two popup items are added to pm_action below, which becomes the drop-down of
            // btn_OutrasOpcoes.
            btn_DesfazerConfirmacao = YodaUtilPopupMenu.NewItem("BtnDesfazerSeparacao", "Desfazer Confirmação", null, DesfazerConfirmacao_Click, null);
            btn_SeparacaoEmLote = YodaUtilPopupMenu.NewItem("BtnSeparacaoEmLote", "Separação simplificada", null, SeparacaoEmLote_Click, null);

            pm_action.ItemLinks.Add(btn_DesfazerConfirmacao);
            pm_action.ItemLinks.Add(btn_SeparacaoEmLote);

            grid_OrdemExpedicao = LayoutControlComponentDesigner.GridControl().Create("Painel de Expedição", DockStyle.Fill);
            view_OrdemExpedicao = LayoutControlComponentDesigner.GridView().Create(grid_OrdemExpedicao, "View");

            // Even and odd rows drop their own back colours so the RowCellStyle handler's colour
            // per status shows through.
            view_OrdemExpedicao.Appearance.EvenRow.Options.UseBackColor = false;
            view_OrdemExpedicao.Appearance.OddRow.Options.UseBackColor = false;
            view_OrdemExpedicao.Appearance.FocusedRow.Options.UseBackColor = true;
            view_OrdemExpedicao.Appearance.SelectedRow.Options.UseBackColor = true;
            view_OrdemExpedicao.Appearance.HideSelectionRow.Options.UseBackColor = false;

            // Definindo Estilo de Seleção de Linha
            view_OrdemExpedicao.OptionsSelection.EnableAppearanceFocusedRow = true;
            view_OrdemExpedicao.Appearance.FocusedRow.Options.UseBorderColor = true;

            if (UtilizaImpressaoAF)
            {
                // Check-box column that marks rows for AF printing; it exists only in AF mode.
                selecao = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "-", "selecao");
                selecao.Visible = true;
                selecao.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
                selecao.OptionsColumn.AllowEdit = true;
                selecao.OptionsColumn.AllowFocus = true;
            }

            manutencao = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Manutenção", "manutencao");
            manutencao.Visible = true;
            manutencao.MaxWidth = 60;

            data = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Previsão de Entrega", "data");
            data.Visible = true;
            data.MinWidth = 90;
            data.MaxWidth = 90;

            contrato_codigo = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Contrato", "contrato_codigo");
            contrato_codigo.Visible = true;
            contrato_codigo.MaxWidth = 70;

            ordemservico = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "O.S", "ordemservico");
            ordemservico.Visible = true;
            ordemservico.MinWidth = 50;

            situacaoOS = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Situação OS", "situacaoos");
            situacaoOS.Visible = true;
            situacaoOS.MaxWidth = 80;

            cliente = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Cliente", "cliente");
            cliente.Visible = true;
            cliente.MinWidth = 180;
            cliente.MaxWidth = 230;

            // The patient column is added only when the patient setting parses as true, so the
            // paciente field stays null otherwise.
            if (bool.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes)))
            {
                paciente = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Paciente", "paciente");
                paciente.Visible = true;
                paciente.MinWidth = 180;
                paciente.MaxWidth = 230;
            }

            if (UtilizaEstabelecimentoSolicitante)
            {
                estabelecimentosolicitante_descricao = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Estabelec. Solic.", "estabelecimentosolicitante_descricao");
                estabelecimentosolicitante_descricao.Visible = true;
                estabelecimentosolicitante_descricao.MinWidth = 80;
                estabelecimentosolicitante_descricao.MaxWidth = 150;

                estabelecimento_codigo = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Estabelec.", "estabelecimento_codigo");
                estabelecimento_codigo.Visible = true;
                estabelecimento_codigo.MinWidth = 40;
                estabelecimento_codigo.MaxWidth = 80;
            }

            produto = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Produto", "produto");
            produto.Visible = true;
            produto.MinWidth = 180;
            produto.MaxWidth = 320;

            serie = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Num. Série", "serie");
            serie.Visible = true;
            serie.MinWidth = 100;
            serie.MaxWidth = 130;

            volume = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Volume", "volume");
            volume.Visible = true;
            volume.MaxWidth = 55;

            romaneio = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Viagem", "romaneio");
            romaneio.Visible = true;
            romaneio.MinWidth = 50;
            romaneio.MaxWidth = 60;

            veiculo = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Veículo", "veiculo");
            veiculo.Visible = true;
            veiculo.MinWidth = 65;
            veiculo.MaxWidth = 80;

            observacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Observação", "observacao");
            observacao.Visible = true;
            observacao.MinWidth = 60;
            observacao.MaxWidth = 370;

            // Always created but shown only when the assembly setting is on.
            montagens = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Montagem", "montagens");
            montagens.Visible = MostrarMontagem;
            montagens.MinWidth = 50;
            montagens.MaxWidth = 150;

            situacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Situação", "situacao");
            situacao.Visible = true;
            situacao.MinWidth = 65;
            situacao.MaxWidth = 100;

            lastupdate = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Criação", "lastupdate");
            lastupdate.Visible = true;
            lastupdate.ColumnEdit = LayoutControlComponentDesigner.Repository().NewDateTimeEdit("");
            lastupdate.MinWidth = 90;
            lastupdate.MaxWidth = 90;

            // Editable check-box columns; their repository editors below send clicks to
            // EventEditClick.
            emseparacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Em Separação", "emseparacao");
            emseparacao.Visible = true;
            emseparacao.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            emseparacao.OptionsColumn.AllowEdit = true;
            emseparacao.OptionsColumn.AllowFocus = true;
            emseparacao.MaxWidth = 95;

            separado = LayoutControlComponentDesigner.GridView().CreateColumn(view_OrdemExpedicao, "Separado", "separado");
            separado.Visible = true;
            separado.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            separado.OptionsColumn.AllowEdit = true;
            separado.OptionsColumn.AllowFocus = true;
            separado.MaxWidth = 70;

            repository_emseparacao = new RepositoryItemCheckEdit();
            repository_emseparacao.AutoHeight = false;
            repository_emseparacao.ValueUnchecked = false;
            repository_emseparacao.Click += EventEditClick;
            // The caption is set to the column's field name because EventEditClick compares the
            // clicked editor's Text to emseparacao.FieldName to know which box was hit.
            repository_emseparacao.Caption = emseparacao.FieldName;

            emseparacao.ColumnEdit = repository_emseparacao;

            repository_separado = new RepositoryItemCheckEdit();
            repository_separado.AutoHeight = false;
            repository_separado.ValueUnchecked = false;
            repository_separado.Click += EventEditClick;
            // Any click whose caption is not the emseparacao field name is treated as the
            // separated box.
            repository_separado.Caption = separado.FieldName;

            separado.ColumnEdit = repository_separado;

            if (UtilizaImpressaoAF)
            {
                repository_selecao = new RepositoryItemCheckEdit();
                repository_selecao.AutoHeight = false;
                repository_selecao.ValueUnchecked = false;
                // Grayed maps to false, so a selection box never carries a third state.
                repository_selecao.ValueGrayed = false;
                repository_selecao.Click += EventSelecaosClick;
                repository_selecao.Caption = selecao.FieldName;
                selecao.ColumnEdit = repository_selecao;
            }

            ce_autorefresh = LayoutControlComponentDesigner.CheckEdit().Create("Atualizar painel automaticamente?");
            // Starts checked, so the timer is enabled when the form is shown unless the user
            // clears it.
            ce_autorefresh.Checked = true;

            // Runs for every cell paint: bold font for the focused row and a back colour for each
            // status.
            view_OrdemExpedicao.RowCellStyle += (object sender, RowCellStyleEventArgs e) =>
            {
                GridView Grid_v = sender as GridView;

                // With no data source yet, a full reload is started from inside the paint handler.
                if (view_OrdemExpedicao.DataSource == null)
                {
                    RefreshPanel(null, null);
                }

                List<PainelExpedicaoEntity> result = (List<PainelExpedicaoEntity>)grid_OrdemExpedicao.DataSource;


                if (result.Count == 0)
                {
                    return;
                }

                PainelExpedicaoEntity item = Grid_v.GetRow(e.RowHandle) as PainelExpedicaoEntity;
                if (item == null)
                {
                    return;
                }

                //RowHandle de Cada Linha
                //Em uso para escolher fonte negrito na linha selecionada
                e.Appearance.Font = (e.RowHandle != Grid_v.FocusedRowHandle) ? new Font("Arial", 10, FontStyle.Regular)
                                                                             : new Font("Arial", 10, FontStyle.Bold);

                // A cancelled service order paints the row red before any item status is checked;
                // statuses are compared by their enum description strings.
                if (item.situacaoos == Dalnovio.Feature.OrdemServico.SituacaoOrdemServico.Cancelada.GetEnumDescription())
                {
                    e.Appearance.BackColor = Color.IndianRed;
                }
                else
                {
                    if (item.situacao == SituacaoOrdemExpedicaoItem.Aberta.GetEnumDescription())
                    {
                        e.Appearance.BackColor = Color.LightYellow;
                    }
                    else if (item.situacao == SituacaoOrdemExpedicaoItem.Separado.GetEnumDescription())
                    {
                        e.Appearance.BackColor = Color.LightGreen;
                    }
                    else if (item.situacao == SituacaoOrdemExpedicaoItem.Separando.GetEnumDescription())
                    {
                        // Separating rows use an orange shade built from RGB values, since no
                        // named colour is used here.
                        e.Appearance.BackColor = Color.FromArgb(255, 201, 102);
                    }
                    else if (item.situacao == SituacaoOrdemExpedicaoItem.Embalado.GetEnumDescription())
                    {
                        e.Appearance.BackColor = Color.LightBlue;
                    }
                }
            };


            // The field keeps its default of 30 unless the setting returns a non-empty string.
            if (new ConfiguracoesController().getConfiguration(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, "", Aplicacoes.dalvanixLocacoes) != "")
            {
                TempoLimiteAtualizacaoExpedicao = new ConfiguracoesController().getConfigurationInt(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, "");
            }


            // The detail tab and product tree exist only with this setting; RefreshPanel refreshes
            // the totals only under the same flag.
            if (MostrarDetalhes)
            {
                tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

                // TAB > Produtos
                tp_produtos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Produtos");
                tp_produtos.Name = "Produtos";
                CriarTreeListProdutos();
                tp_produtos.Controls.Add(tl_produtos);
            }



            // GetLayout reads te_filtro, gc_header_menu, the grid and tc_detalhe, so every control
            // must be created above before it runs.
            GetLayout();
            InitializeComponent();

            WindowState = FormWindowState.Maximized;
            Shown += PainelExpedicao_Shown;
            FormClosing += PainelExpedicao_FormClosing;

            // Each focus change resets the caption of the finish button and the enabled state of
            // the undo item.
            view_OrdemExpedicao.FocusedRowChanged += UpdateActionsButton;

            // The layout holding all controls is added last, after InitializeComponent has set the
            // form size and title.
            Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Only allowed when the loaded rows share one contract; the form gets the distinct record
        /// ids and a refresh delegate, and the panel reloads again after it closes.
        /// </summary>
        private void SeparacaoEmLote_Click(object sender, ItemClickEventArgs e)
        {
            Guid? contrato;
            if (PodeUtilizarSeparacaoEmLote(out contrato))
            {
                // Record ids are taken from all loaded rows, not only the focused one, with
                // duplicates removed.
                List<Guid> RAs = ((List<PainelExpedicaoEntity>)view_OrdemExpedicao.DataSource).Select(x => x.ra).Distinct().ToList();
                SeparacaoExpedicaoEmLote form = new SeparacaoExpedicaoEmLote(RAs);
                form.refreshPanel = this.RefreshPanel;
                form.CallForm(false, false, true);
                RefreshPanel(null, null);
            }
            else
            {
                // The same message shows for an empty grid, since zero contracts also fails the
                // single-contract test.
                GUI.AlertMessage("Não é possível utilizar a separação em lote quando existem itens de mais de um contrato filtrado no grid.");
            }
        }

        /// <summary>
        /// True only when exactly one distinct contract is loaded, which is then returned. Example:
        /// rows with contracts A, A, B give two distinct values, so it returns false with
        /// a_contrato null.
        /// </summary>
        private bool PodeUtilizarSeparacaoEmLote(out Guid? a_contrato)
        {
            a_contrato = null;

            var Contratos = ((List<PainelExpedicaoEntity>)view_OrdemExpedicao.DataSource).Select(x => x.contrato).Distinct();

            if (Contratos.Count() == 1)
            {
                a_contrato = Contratos.ElementAt(0);
            }


            return Contratos.Count() == 1;
        }
        #endregion

        /// <summary>
        /// Unregisters this form from the worker manager, then stops and disposes the timer; if the
        /// timer never existed, GetRefreshTimer creates it here first.
        /// </summary>
        private void PainelExpedicao_FormClosing(object sender, FormClosingEventArgs e)
        {
            DesregistrarContextos(sender, e);
            GetRefreshTimer().Enabled = false;
            GetRefreshTimer().Dispose();
        }

        /// <summary>
        /// The first load runs with best-fit on; the flag is then cleared so later automatic
        /// reloads keep column widths.
        /// </summary>
        private void PainelExpedicao_Shown(object sender, EventArgs e)
        {
            // Dispara a consulta
            RefreshPanel(null, null);

            RedimensionarColunas = false;

            // Dispara o timer para atualizar automaticamente o painel no intervalo configurado.
            GetRefreshTimer().Enabled = ce_autorefresh.Checked;
            // Lets the check box start and stop the timer at any time after the form is shown.
            ce_autorefresh.CheckedChanged += (_sender, _e) =>
            {
                GetRefreshTimer().Enabled = (_sender as CheckEdit).Checked;
            };
        }

        /// <summary>
        /// Timer ticks reload only while the filter box is empty, so filtered results are not
        /// reloaded by the timer.
        /// </summary>
        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (te_filtro.Text == String.Empty) RefreshPanel(null, null);
        }

        /// <summary>
        /// Creates the timer on first use with the configured period and the check box's current
        /// state; later calls return the same instance.
        /// </summary>
        protected System.Timers.Timer GetRefreshTimer()
        {
            if (RefreshTimer == null)
            {
                RefreshTimer = new System.Timers.Timer();
                // The setting is in seconds and Interval is in milliseconds: 30 gives 30000.
                RefreshTimer.Interval = RefreshTimerPeriod() * 1000;
                RefreshTimer.Enabled = ce_autorefresh.Checked;
                RefreshTimer.Elapsed += RefreshTimer_Elapsed;
            }

            return RefreshTimer;
        }

        private int RefreshTimerPeriod()
        {
            // Read on every call with a default of "30", apart from the
            // TempoLimiteAtualizacaoExpedicao field.
            return new ConfiguracoesController().getConfigurationInt(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, "30");
        }

        #region Métodos
        /// <summary>
        /// Handles both status boxes. It inverts the editor's Checked to get the new value, copies
        /// it to the row, works out the item's next status, saves it and reloads while keeping the
        /// scroll position.
        /// </summary>
        private void EventEditClick(object Sender, EventArgs e)
        {
            try
            {
                // Scroll and focus positions are saved now because RefreshPanel replaces the data
                // source.
                int index_topRow = view_OrdemExpedicao.TopRowIndex;
                int selectedRow = view_OrdemExpedicao.FocusedRowHandle;

                PainelExpedicaoEntity painel = retornaItemPainelCorrente();

                if (painel == null) return;

                // Cancelled service orders are matched by the literal text here, not by the enum
                // description used in the paint handler.
                if (painel.situacaoos == "Cancelada")
                {
                    GUI.AlertMessage("Não é possível alterar o status quando a OS está cancelada");
                    return;
                }

                ((CheckEdit)Sender).Checked = !((CheckEdit)Sender).Checked;

                Controller = new OrdemExpedicaoItemController();

                if ((Sender as CheckEdit).Text == emseparacao.FieldName)
                {
                    // Clearing the in-separation box while the row is still separated is refused:
                    // the editor is flipped back and nothing is saved.
                    painel.emseparacao = ((CheckEdit)Sender).Checked;

                    // Se está desmarcando e está separado, retorna
                    if (!painel.emseparacao && painel.separado)
                    {
                        ((CheckEdit)Sender).Checked = !((CheckEdit)Sender).Checked;
                        GUI.ErrorMessage("Não é possível desmarcar 'Em Separação'. Desmarque o 'Separado' primeiro.");
                        return;
                    }
                }
                else
                {
                    painel.separado = ((CheckEdit)Sender).Checked;
                }

                // Instancia o OrdemExpedição Item da linha que está selecionada
                var OrdemExpedicaoItem = Controller.RetriveOne(x => x.ra_item == painel.ra_item);

                // Status 0 is the open state. Order matters: an item that is separating and has
                // the separated box set goes to Separado before the cleared in-separation case is
                // checked. Any other mix keeps the status and still saves the item.
                if (OrdemExpedicaoItem.status == 0 && painel.emseparacao) // Aberta
                {
                    OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Separando;
                }
                else if (OrdemExpedicaoItem.status == SituacaoOrdemExpedicaoItem.Separado && !painel.separado)
                {

                    // A separated item that has an equipment link and is not a maintenance row
                    // cannot drop back; the box is reverted and the finish flow opens so the
                    // equipment can be removed first.
                    if (OrdemExpedicaoItem.objetoservicobase.HasValue && !(painel.manutencao == "Sim"))
                    {
                        ((CheckEdit)Sender).Checked = !((CheckEdit)Sender).Checked;
                        GUI.AlertMessage("Antes de remover a separação da Ordem de Expedição, remova o equipamento");
                        Call_FinalizacaoDeSeparacao(null, null);
                        return;
                    }

                    OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Separando;
                }
                else if (OrdemExpedicaoItem.status == SituacaoOrdemExpedicaoItem.Separando && painel.separado)
                {
                    OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Separado;
                }
                else if (OrdemExpedicaoItem.status == SituacaoOrdemExpedicaoItem.Separando && !painel.emseparacao)
                {
                    OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Aberta;
                }

                // A save error is shown, but the panel still reloads so the grid shows the stored
                // state.
                var saveResult = Controller.Update(OrdemExpedicaoItem);

                if (saveResult.HasError())
                {
                    GUI.ErrorMessage(saveResult.Mensagem);
                }

                // RefreshPanel rebuilds the row list, so the saved handles are put back to keep
                // the same place. This works only if the rows come back in the same order.
                RefreshPanel(null, null);

                //seta a posição das linhas antes do refresh
                view_OrdemExpedicao.FocusedRowHandle = selectedRow;
                view_OrdemExpedicao.TopRowIndex = index_topRow;
            }
            catch
            {
                // Any exception in the handler, including a failed lookup, ends up in this one
                // message.
                GUI.AlertMessage("Não foi possível localizar uma ordem de expedição válida");

            }
        }

        /// <summary>
        /// Sets the row's selecao flag to the inverse of the editor's current Checked;
        /// Call_ImprimirAF later picks the rows where the flag is true.
        /// </summary>
        private void EventSelecaosClick(object Sender, EventArgs e)
        {
            try
            {
                PainelExpedicaoEntity painel = retornaItemPainelCorrente();

                if (painel == null) return;

                if (painel.situacaoos == "Cancelada")
                {
                    GUI.AlertMessage("Não é possível selecionar o status quando a OS está cancelada");
                    return;
                }

                painel.selecao = !((CheckEdit)Sender).Checked;

            }
            catch
            {
                GUI.AlertMessage("Não foi possível localizar uma ordem de expedição válida");

            }
        }

        /// <summary>
        /// Clears the grid, builds a WHERE clause from the establishment list or the record ids
        /// plus the optional text filter, runs it and binds the parsed rows. It then best-fits
        /// columns while allowed and recounts products. With neither source set, the grid stays
        /// empty.
        /// </summary>
        private void RefreshPanel(object Sender, EventArgs e)
        {

            grid_OrdemExpedicao.UpdateUI(() =>
            {

                grid_OrdemExpedicao.DataSource = null;
            });

            // Produces e.g. Any(array['a','b']), so the clause reads establishment::text =
            // Any(array[...]) and matches any listed id.
            string Estabelecimentos = "Any(array[" + arrays_ids_estabelecimentos + "])";

            String busca = String.Empty;

            if (te_filtro.Text != String.Empty)
            {
                // Backslashes are doubled because the values go into PostgreSQL E'...' strings,
                // and single quotes are doubled for the literal: O'Brien becomes O''Brien.
                string filtro = te_filtro.Text.Replace("\\", "\\\\").Replace("'", "''");

                // The same pattern is tested with ILIKE on each listed column, joined by OR, so a
                // match in any column keeps the row; the date is compared in dd/mm/yyyy form.
                busca = " contrato_codigo ILIKE E'%" + filtro + "%'";
                busca += " OR produto ILIKE E'%" + filtro + "%'";
                busca += " OR TO_CHAR(data, 'dd/mm/yyyy') ILIKE E'%" + filtro + "%'";
                busca += " OR ordemservico::text ILIKE E'%" + filtro + "%'";
                busca += " OR serie::text ILIKE E'%" + filtro + "%'";
                busca += " OR situacao::text ILIKE E'%" + filtro + "%'";
                busca += " OR situacaoos::text ILIKE E'%" + filtro + "%'";
                busca += " OR veiculo::text ILIKE E'%" + filtro + "%'";
                busca += " OR cliente::text ILIKE E'%" + filtro + "%'";
                busca += " OR observacao::text ILIKE E'%" + filtro + "%'";
                busca += " OR estabelecimentosolicitante_descricao::text ILIKE E'%" + filtro + "%'";
                busca += " OR estabelecimento_codigo::text ILIKE E'%" + filtro + "%'";

                // The text filter is joined to the establishment condition here; the record-id
                // branch below uses busca on its own.
                Estabelecimentos += " AND (" + busca + ")";
            }

            if (!String.IsNullOrEmpty(arrays_ids_estabelecimentos))
            {
                YodaViewDTO<PainelExpedicaoEntity> dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();

                string command = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ReturnSelectPadrao(dto);

                // The same setting that creates the requesting-establishment columns decides which
                // column the ids are matched against.
                string parametroestabelecimento = (UtilizaEstabelecimentoSolicitante) ? "estabelecimentosolicitante" : "estabelecimento";

                // Only rows whose sinal equals 0 are read.
                command += " WHERE sinal = " + ((short)0) + " and " + parametroestabelecimento + "::text = " + Estabelecimentos;

                grid_OrdemExpedicao.UpdateUI(() =>
                {
                    var col = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(command, null);

                    grid_OrdemExpedicao.DataSource = YodaExtensionEntity.ParserFromReader<PainelExpedicaoEntity>(col, dto);

                });
            }
            else if (this.RAs != null && this.RAs.Count > 0)
            {
                YodaViewDTO<PainelExpedicaoEntity> dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();

                string sql = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ReturnSelectPadrao(dto);
                // The record ids are joined by commas inside IN (...); with an empty filter the
                // third condition becomes TRUE so the clause stays valid.
                sql += String.Format(" WHERE (ra IN ({0})) AND (sinal = {1}) AND ({2})", String.Join(",", this.RAs.Select(ra => ra.ToQuotedStr())), (short)0, (busca != String.Empty ? busca : "TRUE"));

                grid_OrdemExpedicao.UpdateUI(() => { grid_OrdemExpedicao.DataSource = YodaExtensionEntity.ParserFromReader<PainelExpedicaoEntity>(SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(sql, null), dto); });
            }

            // Organiza o tamanho das colunas de acordo com o conteúdo.
            grid_OrdemExpedicao.UpdateUI(() =>
            {
                // Runs after either branch, even when no query ran and the grid stays empty.
                grid_OrdemExpedicao.Refresh();
                if (RedimensionarColunas) view_OrdemExpedicao.BestFitColumns();
                if (MostrarDetalhes) RefreshTotalizadorProdutos();
            });

        }
        #endregion
        #region Montagem Layout
        /// <summary>
        /// Builds two rows, or three with the detail tab: filter controls and button strip, then
        /// the grid, then the product tab at a fixed height of 180.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(2 + (MostrarDetalhes ? 1 : 0));
            var LayoutFiltros = LayoutViewEdit
               .GetRow().NewItem(te_filtro, 1, 3, 1).SetItemText("Filtro").BackToRow()
               .NewItem(btn_filtrar, 4, 1, 1).BackToRow()
               .NewItem(ce_autorefresh, 5, 3, 1).SetSpacing(0, 0, 20, 10).BackToRow()
               .NewItem(gc_header_menu, 9, 4, 1).SetItemText(String.Empty, false).BackToRow().BackToLayoutControl();

            var LayoutMain = LayoutFiltros.GetRow().NewItem(grid_OrdemExpedicao, 1, true).BackToRow().BackToLayoutControl();

            if (MostrarDetalhes) LayoutMain = LayoutMain.GetRow().NewItem(tc_detalhe, 1, true).SetRowHeight(180).NoSpacing().BackToRow().BackToLayoutControl();

            LayoutMain.Build();

            return LayoutViewEdit;
        }

        #region DetalhesFiltrados

        /// <summary>
        /// Builds the product tree with three columns: the id column is hidden, and the
        /// specification and quantity columns are read-only, resizable and sortable.
        /// </summary>
        protected void CriarTreeListProdutos()
        {
            tl_produtos = LayoutControlComponentDesigner.TreeList().Create();

            (new String[][] {
                new String[] { "produto", colIdProduto },
                new String[] { "Produto", colSpecProduto },
                new String[] { "Quantidade", colQuantidade }
            }.ToList()).ForEach(c => LayoutControlComponentDesigner.TreeList().CreateColumnTree(tl_produtos, c[0], c[1], false));

            tl_produtos.Columns.ToList().ForEach(col =>
            {
                switch (col.FieldName)
                {
                    case colIdProduto:
                        col.Visible = false;
                        break;
                    default:
                        col.Visible = true;
                        col.OptionsColumn.AllowEdit = false;
                        col.OptionsColumn.AllowSize = true;
                        col.OptionsColumn.AllowSort = true;
                        break;
                }
            });
        }

        /// <summary>
        /// Adds one tree node per product total; the node value array follows the column order id,
        /// specification, quantity. Clearing the dictionary afterwards keeps a caller-supplied
        /// dictionary from carrying counts into the next fill.
        /// </summary>
        protected void FillTreeListProdutos(Dictionary<Guid, TotalizadorProduto> DictProdutos = null, Boolean ClearAfterwards = true)
        {
            // Dictionary'ao de produtos
            if (DictProdutos == null) DictProdutos = new Dictionary<Guid, TotalizadorProduto>();

            // Passing in a dictionary that already has entries adds the current rows to the totals
            // it holds.
            this.TotalizarProdutos(DictProdutos).ForEach(
                p => tl_produtos.Nodes.Add(new Object[] { p.id, p.especificacao, p.quantidade })
            );

            if (ClearAfterwards) DictProdutos.Clear();
        }

        /// <summary>
        /// Counts rows per product id, one unit per row. Example: three rows of product P and one
        /// of Q give P = 3 and Q = 1.
        /// </summary>
        protected List<TotalizadorProduto> TotalizarProdutos(Dictionary<Guid, TotalizadorProduto> produtos)
        {
            ((List<PainelExpedicaoEntity>)this.grid_OrdemExpedicao.DataSource).ForEach(expedicao =>
            {
                // The first row of a product creates its total with 1; each further row increments
                // it.
                if (produtos.ContainsKey(expedicao.produto_id)) produtos[expedicao.produto_id].quantidade++;
                else produtos.Add(expedicao.produto_id, NovoTotalizador(expedicao, 1));
            });

            return produtos.Values.ToList();
        }

        /// <summary>
        /// The quantity defaults to 0, so callers pass 1 when the row itself should be counted.
        /// </summary>
        protected TotalizadorProduto NovoTotalizador(PainelExpedicaoEntity expedicao, int qtd = 0)
        {
            return new TotalizadorProduto { id = expedicao.produto_id, especificacao = expedicao.produto, quantidade = qtd };
        }

        /// <summary>
        /// One line of the product tree: product id, product text and row count.
        /// </summary>
        protected class TotalizadorProduto
        {
            public Guid id { get; set; }
            public String especificacao { get; set; }
            public int quantidade { get; set; }
        }

        /// <summary>
        /// Rebuilds the tree from the current data source and titles the tab with the node count,
        /// which counts distinct products, not units: P = 3 and Q = 1 give "Produtos (2)".
        /// </summary>
        protected void RefreshTotalizadorProdutos()
        {
            // Creates the tree if it does not exist yet; otherwise old nodes are removed before
            // refilling.
            if (tl_produtos == null) CriarTreeListProdutos();
            else tl_produtos.Nodes.Clear();

            FillTreeListProdutos();

            tl_produtos.BestFitColumns();

            tp_produtos.Text = String.Format("Produtos ({0})", tl_produtos.Nodes.Count);
        }
        #endregion
        /// <summary>
        /// Disposes the designer container when disposing is true; the timer is disposed in the
        /// FormClosing handler instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets only scaling, client size, name and title; all other controls are built in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PainelExpedicao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "PainelExpedicao";
            this.Text = "Painel de Expedição";
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        #region Eventos


        #region Registro de eventos

        /// <summary>
        /// Loads the panel, registers the form with the worker manager using a ping that always
        /// returns true, and adds a permanent job that reloads every
        /// TempoLimiteAtualizacaoExpedicao seconds while the filter is empty.
        /// </summary>
        private void RegistrandoEventos(Object sender, EventArgs e)
        {
            this.RefreshPanel(null, null);

            SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(
                    this,
                    (YodaWorkerPingAction)(() =>
                    {
                        return true;
                    })
            );

            var refreshWorker = new YodaWorkerBuilder(this)
                .SetMessage("Refresh de Página")
                .SetJob((YodaWorkerAction)(() =>
                {
                    if (this.te_filtro.Text == String.Empty)
                    {
                        this.RefreshPanel(null, null);
                    }

                }))

                .SetJobMode(YodaWorkerJobMode.Permanent, TempoLimiteAtualizacaoExpedicao)

                .Build();


            SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(refreshWorker);

            // The job's starting state is kept so clearing the check box stops the job and
            // checking it again restores that state.
            YodaWorkerState initialState = refreshWorker.JobState;

            this.ce_autorefresh.CheckedChanged += (_sender, _e) =>
            {
                refreshWorker.JobState = (_sender as CheckEdit).Checked
                ? initialState
                : YodaWorkerState.Stoped;
            };
        }

        /// <summary>
        /// Takes this form out of the worker manager so jobs registered for it stop being tracked.
        /// </summary>
        private void DesregistrarContextos(Object sender, FormClosingEventArgs e)
        {
            SimpleSingleton<YodaWorkerManager>.GetInstance().UnregisterContext(this);
        }
        #endregion

        /// <summary>
        /// Chooses the finish button's caption from the focused row: cancelled orders get
        /// "Confirmar Cancelamento", packed items "Embarcar", all others "Finalizar Separação".
        /// Undo is enabled only for packed rows.
        /// </summary>
        private void UpdateActionsButton(object sender, FocusedRowChangedEventArgs e)
        {
            if (view_OrdemExpedicao.DataSource == null)
            {
                return;
            }

            PainelExpedicaoEntity item = retornaItemPainelCorrente();

            if (item == null) return;

            if (item.situacaoos == "Cancelada")
            {
                btn_finalizarSeparacao.Text = "Confirmar Cancelamento";
                btn_DesfazerConfirmacao.Enabled = false;
            }
            else
            {

                bool Embalado = item.situacao == SituacaoOrdemExpedicaoItem.Embalado.GetEnumDescription();

                if (Embalado)
                {
                    btn_finalizarSeparacao.Text = "Embarcar";
                }
                else
                {
                    btn_finalizarSeparacao.Text = "Finalizar Separação";
                }

                btn_DesfazerConfirmacao.Enabled = Embalado;

            }
        }
        /// <summary>
        /// Prints a label for the focused row's volume number only when the row has equipment.
        /// </summary>
        private void Call_ImprimirEtiqueta(object sender, EventArgs e)
        {
            PainelExpedicaoEntity item = retornaItemPainelCorrente();

            if (item == null) return;

            if (!String.IsNullOrEmpty(item.equipamento))
            {
                new FinalizarSeparacaoController().ImprimirEtiqueta(item.volume_numero);
            }
            else
            {
                GUI.AlertMessage("Não existe equipamento para gerar a etiqueta");
            }
        }

        /// <summary>
        /// After confirmation, undoes the finishing for the focused row's record id and reloads;
        /// the controller is disposed when the call returns.
        /// </summary>
        private void DesfazerConfirmacao_Click(object sender, EventArgs e)
        {
            if (!GUI.QuestionMessage("Deseja seguir com a ação 'Desfazer Confirmação'?")) return;

            PainelExpedicaoEntity item = retornaItemPainelCorrente();

            if (item == null) return;

            APIResultSet result;

            using (FinalizarSeparacaoController Controller = new FinalizarSeparacaoController())
            {
                result = Controller.DesfazFinalizacao(item.ra);
            }

            if (result.HasError())
            {
                GUI.AlertMessage(result.Mensagem);
                return;
            }

            GUI.InfoMessage("Processamento realizado com sucesso");

            RefreshPanel(null, null);
        }

        /// <summary>
        /// Negative handles, which include no focused row and group rows in the grid, return null;
        /// callers stop when they get null.
        /// </summary>
        private PainelExpedicaoEntity retornaItemPainelCorrente()
        {
            if (view_OrdemExpedicao.FocusedRowHandle < 0) return null;

            return view_OrdemExpedicao.GetRow(view_OrdemExpedicao.FocusedRowHandle) as PainelExpedicaoEntity;
        }

        /// <summary>
        /// The branch is chosen by the button caption that UpdateActionsButton set for the focused
        /// row: board a trip, finish separation, or confirm the cancellation.
        /// </summary>
        private void Call_FinalizacaoDeSeparacao(object sender, EventArgs e)
        {
            var source = (List<PainelExpedicaoEntity>)view_OrdemExpedicao.DataSource;

            if (source.Count == 0) return;

            int index_topRow = view_OrdemExpedicao.TopRowIndex;
            int selectedRow = view_OrdemExpedicao.FocusedRowHandle;

            PainelExpedicaoEntity item = view_OrdemExpedicao.GetRow(view_OrdemExpedicao.FocusedRowHandle) as PainelExpedicaoEntity;

            if (btn_finalizarSeparacao.Text == "Embarcar")
            {
                // Boarding needs a trip code on the row; the code is also used below when more
                // than one trip matches.
                if (String.IsNullOrEmpty(item.romaneio))
                {
                    GUI.AlertMessage("Ainda não existe uma viagem criado para esta OS");
                }
                else
                {
                    // INSTANCIANDO ORDEM DE EXPEDIÇÃO
                    ViagemEntity viagem;

                    using (var Controller = new ViagemController())
                    {
                        // Trips are found from the service order linked to the dispatch order
                        // through documento, using only links that are not rescheduled.
                        var ordemExpedicao = new OrdemExpedicaoController().RetriveOne(x => x.ra == item.ra);

                        var Os = new List<ViagemOrdemServicoEntity>();

                        if (ordemExpedicao != null && ordemExpedicao.documento != null)
                        {
                            Guid ordemServicoId = ordemExpedicao.documento.Value;

                            Expression<Func<ViagemOrdemServicoEntity, bool>> clausulaWhere = (x) => x.ordemservico_id == ordemServicoId && x.reagendado == false;

                            Os = new YodaRepository<ViagemOrdemServicoEntity>().RetriveAll(clausulaWhere);
                        }


                        List<ViagemEntity> Candidatas = new List<ViagemEntity>();

                        Os.ForEach(x =>
                        {
                            Guid viagemId = x.viagem_id;

                            var viagem1 = Controller.RetriveOne(y => y.viagem == viagemId);

                            if (viagem1 != null)
                            {
                                Candidatas.Add(viagem1);
                            }
                        });

                        // With several candidate trips, only those whose code equals the row's
                        // trip code are kept. Example: links to trips 10 and 12 with row code 12
                        // leave one trip.
                        if (Candidatas.Count > 1)
                        {
                            Candidatas = Candidatas.Where(x => x.codigo == item.romaneio)
                                            .ToList();
                        }

                        // Zero candidates, or several left after narrowing, stop the action with
                        // this alert.
                        if (Candidatas.Count != 1)
                        {
                            GUI.AlertMessage($"Não foi possível identificar a viagem da ordem de serviço {item.ordemservico}");
                            return;
                        }

                        viagem = Candidatas[0];
                    }



                    // A trip of the establishment type with no vehicle, whether null or an empty
                    // Guid, cannot be opened here; other trip types go on.
                    if ((viagem.veiculo_id == null || viagem.veiculo_id == Guid.Empty) && viagem.tipoviagem == TipoViagem.Estabelecimento)
                    {
                        GUI.AlertMessage("Não é possível associar um equipamento a uma viagem sem veículo");
                    }
                    else
                    {
                        // Opens the trip form for the chosen trip and reloads the panel after it
                        // returns.
                        var viagemForm = new Romaneio(viagem);
                        viagemForm.CallForm(false, false, true);

                        RefreshPanel(null, null);
                    }
                }
            }
            else if (btn_finalizarSeparacao.Text == "Finalizar Separação")
            {
                // At least one row of the same service order must be separated, not necessarily
                // the focused row.
                if (!source.Exists(x => x.situacao == SituacaoOrdemExpedicaoItem.Separado.GetEnumDescription() && x.ordemservico == item.ordemservico))
                {
                    GUI.AlertMessage("Nenhum dos itens dessa Ordem de Expedição está com o Status 'Separado' para Finalizar a Separação!");
                }
                else
                {
                    if (Controller == null) Controller = new OrdemExpedicaoItemController();
                    if (ControllerOE == null) ControllerOE = new OrdemExpedicaoController();

                    // Instancia o OrdemExpedição Item da linha que está selecionada
                    var OrdemExpedicaoItem = Controller.RetriveOne(x => x.ra_item == item.ra_item);

                    var OrdemExpedicao = ControllerOE.RetriveOne(x => x.ra == OrdemExpedicaoItem.ra);

                    // Maintenance rows skip the finishing form: after confirmation the item is set
                    // straight to invoiced.
                    if (item.manutencao == "Sim")
                    {
                        if (GUI.QuestionMessage("Esta separação refere-se apenas aos itens indicados na Observação. Tem certeza que gostaria de finalizar?"))
                        {
                            OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Faturado;
                            var result = Controller.Update(OrdemExpedicaoItem);
                            if (result.HasError())
                            {
                                GUI.ErrorMessage(result.Mensagem);
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {

                        // Other rows open the finishing form for the whole dispatch order found
                        // through the item's record id.
                        var CallForm = new FinalizacaoDeSeparacao(OrdemExpedicao);
                        CallForm.CallForm(false, false, true);
                    }

                    // Scroll and focus are restored after the reload, as in EventEditClick.
                    RefreshPanel(null, null);

                    //seta a posição das linhas antes do refresh
                    view_OrdemExpedicao.FocusedRowHandle = selectedRow;
                    view_OrdemExpedicao.TopRowIndex = index_topRow;
                }
            }
            else if (btn_finalizarSeparacao.Text == "Confirmar Cancelamento")
            {
                // Confirming a cancellation marks the focused item as cancelled and reloads; a
                // missing item only shows an alert.
                if (Controller == null) Controller = new OrdemExpedicaoItemController();

                // Instancia o OrdemExpedição Item da linha que está selecionada
                var OrdemExpedicaoItem = Controller.RetriveOne(x => x.ra_item == item.ra_item);

                if (OrdemExpedicaoItem == null)
                {
                    GUI.AlertMessage("A Ordem de Expedição não foi encontrada no sistema. Entrar em contato com o suporte");
                    return;
                }

                OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Cancelado;

                var result = Controller.Update(OrdemExpedicaoItem);

                if (result.HasError())
                {
                    GUI.ErrorMessage(result.Mensagem);
                    return;
                }

                RefreshPanel(null, null);
            }

        }

        /// <summary>
        /// Shows the clicked editor's caption as an alert.
        /// </summary>
        private void CheckSeparacao(object sender, EventArgs e)
        {
            GUI.AlertMessage((sender as CheckEdit).Text);
        }

        /// <summary>
        /// Prints AF for the rows marked in the selection column, which must all share one proposal
        /// option. The option id comes from the first row's contract item, falling back to the
        /// row's own value when the lookup returns Guid.Empty.
        /// </summary>
        private void Call_ImprimirAF(Object sender, EventArgs e)
        {
            var source = (List<PainelExpedicaoEntity>)view_OrdemExpedicao.DataSource;

            bool Algum_Selecionado = source.Exists(x => x.selecao == true);

            if (!Algum_Selecionado)
            {
                GUI.AlertMessage("Nenhum item foi selecionado.");
            }
            else
            {
                var Itens = source.Where(x => x.selecao == true).ToList();

                // Example: two selected rows with different proposal options stop here before any
                // lookup.
                var PropostaOpcao = Itens[0].propostaopcao;
                foreach (var x in Itens)
                {
                    if (x.propostaopcao != PropostaOpcao)
                    {
                        GUI.AlertMessage("Não é possível selecionar itens de contratos diferentes.");
                        return;
                    }
                }

                ControllerOE = new OrdemExpedicaoController();
                Guid PropostaOpcao_id = this.ControllerOE.ReturnIDPropostaOpcaoByItemCotrato(Itens[0].propostaitemcontrato_id.Value);

                if (PropostaOpcao_id == Guid.Empty) PropostaOpcao_id = PropostaOpcao.Value;

                PainelExpedicaoEntity item = Itens[0];

                if (item != null)
                {
                    var NegocioItem = new NegocioController().RetriveOne(x => x.documento == item.negocio);
                    var NegocioAFController = new AreaNegocioController();

                    // A null or zero AF layout on the business area blocks printing.
                    if (NegocioItem.AreaNegocio.layout_impressao_af == null || NegocioItem.AreaNegocio.layout_impressao_af == 0)
                    {
                        GUI.AlertMessage("Layout não definido para AF no Tipo de Negócio.");
                        return;
                    }

                    // Receber um string com Ops do grid
                    string propostaitemcontrato_id = "";
                    // Builds one comma-separated list of the selected rows' contract item ids,
                    // each passed through ToQuotedStr, with no comma before the first.
                    Itens.ForEach(x =>
                    {
                        propostaitemcontrato_id += propostaitemcontrato_id == "" ? x.propostaitemcontrato_id.ToString().ToQuotedStr()
                                                                                 : "," + x.propostaitemcontrato_id.ToString().ToQuotedStr();
                    });

                    NegocioAFController.VisualizarPropostaCRM(ModulosIntegracao.AF, PropostaOpcao_id, NegocioItem.AreaNegocio.layout_impressao_af, propostaitemcontrato_id);
                }
            }
        }
        #endregion
    }
}
