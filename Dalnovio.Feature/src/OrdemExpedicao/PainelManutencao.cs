/*
 * Shows a maintenance grid of expedition order items whose painelmanutencao flag is set, limited
 * either to a list of RA ids passed to the constructor or to establishments picked in a
 * multi-select form. The constructor builds the columns, a search filter, an auto-refresh checkbox
 * and a refresh button, lays them out and loads data through RefreshPanel. RefreshPanel builds a
 * SQL select and puts the parsed rows into the grid. The action column's button sends the focused
 * item back to the Separado status. A lazily created System.Timers.Timer re-runs RefreshPanel
 * while the checkbox is checked, and is disabled and disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Componentes;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class PainelManutencao : Form
    {
        /// <summary>
        /// RA ids used by RefreshPanel only when no establishment id text is set; assigned only
        /// when the constructor receives a non-empty list.
        /// </summary>
        private List<Guid> RAs { get; set; }
        protected System.Timers.Timer RefreshTimer { get; set; }
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private SimpleButton btn_atualizar { get; set; }
        private TableLayoutControlDesigner LayoutGeralResumo { get; set; }
        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }
        private GridColumn data { get; set; }
        private GridColumn ordemexpedicao { get; set; }
        private GridColumn ordemservico { get; set; }
        private GridColumn estabelecimento_codigo;
        private GridColumn produto { get; set; }
        private GridColumn cliente { get; set; }
        private GridColumn contrato { get; set; }
        private GridColumn componente { get; set; }
        private GridColumn serie { get; set; }
        private GridColumn lastupdate { get; set; }
        public GridColumn acoes { get; set; }
        private GridColumn inconsistencia { get; set; }
        private RepositoryItemButtonEdit repositoryItemButtonEdit1 { get; set; }
        public OrdemExpedicaoItemController Controller { get; private set; }
        private DevExpress.XtraEditors.CheckEdit ce_autorefresh { get; set; }
        private GridColumn estabelecimentosolicitante_descricao;
        public bool comEstabelecimento { get; set; }
        /// <summary>
        /// Text placed verbatim inside the SQL array literal "Any(array[...])" in RefreshPanel;
        /// while it is null or empty, the establishment branch of RefreshPanel is skipped.
        /// </summary>
        public string arrays_ids_estabelecimentos { get; set; }
        private Dalnovio.Feature.Componentes.FiltroPesquisaOrdemExpedicao pesquisa;
        /// <summary>
        /// Read once in the constructor, before the columns are built; it decides whether the two
        /// establishment columns and filters exist and which column RefreshPanel compares against.
        /// </summary>
        public bool UtilizaEstabelecimentoSolicitante { get; }

        /// <summary>
        /// Builds a new array on every access; it is handed to MovimentoViewEdit as the asset
        /// statuses that may be moved.
        /// </summary>
        private SituacaoAtivo[] SituacoesDeAtivoParaMovimentar => new SituacaoAtivo[] {
            SituacaoAtivo.Disponivel,
            SituacaoAtivo.Triagem,
            SituacaoAtivo.Transporte,
            SituacaoAtivo.Locado
        };
        public object ConfigController { get; private set; }
        /// <summary>
        /// Creates a new controller on every access, so no configuration state is kept between
        /// reads.
        /// </summary>
        private ConfiguracoesController ConfiguracoesController => new ConfiguracoesController();

        private System.ComponentModel.IContainer components = null;

        public PainelManutencao(List<Guid> ListaRA = null)
        {
            // Must be read before the column and filter setup below, because both branch on it.
            UtilizaEstabelecimentoSolicitante = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante);

            // A non-empty RA list takes precedence and skips establishment selection, leaving
            // arrays_ids_estabelecimentos null so RefreshPanel uses the RA branch.
            if (ListaRA != null && ListaRA.Count > 0)
                this.RAs = ListaRA;
            else
            {
                var form = new EstabelecimentoMultiSelect();
                // The selection dialog is opened only when valid establishments exist and none
                // were preselected on the selection form.
                if (!form.sem_estabelecimento_valido && string.IsNullOrEmpty(form.array_ids))
                {
                    MiscelaniaExtensionForm.CallForm(form: form, a_isModal: false);
                }
                // With no ids, or no valid establishment, the user is alerted and the constructor
                // returns here, before any layout, column or timer setup.
                if (string.IsNullOrEmpty(form.array_ids) || form.sem_estabelecimento_valido)
                {
                    GUI.AlertMessage("Não foi possível selecionar nenhum estabelecimento.");
                    return;
                }
                this.UpdateUI(() =>
                {
                    this.comEstabelecimento = true;
                    this.arrays_ids_estabelecimentos = form.array_ids;
                });
            }

            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = true;

            this.btn_atualizar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh(), true);
            btn_atualizar.Click += RefreshPanel;

            this.grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Painel de Triagem", DockStyle.Fill);
            this.view_resumo = LayoutControlComponentDesigner.GridView().Create(this.grid_resumo, "");


            view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            view_resumo.Appearance.FocusedRow.Options.UseBackColor = true;
            view_resumo.Appearance.SelectedRow.Options.UseBackColor = true;
            view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;
            view_resumo.OptionsSelection.EnableAppearanceFocusedRow = true;
            view_resumo.Appearance.FocusedRow.Options.UseBorderColor = true;

            this.data = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Data", fieldName: "data");
            this.data.Visible = true;

            this.ordemexpedicao = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Ordem Triagem", fieldName: "ordemexpedicao");
            this.ordemexpedicao.Visible = true;

            this.ordemservico = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "O.S", fieldName: "ordemservico");
            this.ordemservico.Visible = true;


            // When the flag is off, these two column fields stay null and are never used.
            if (UtilizaEstabelecimentoSolicitante)
            {
                this.estabelecimentosolicitante_descricao = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Estabelec. Solic.", fieldName: "estabelecimentosolicitante_descricao");
                this.estabelecimentosolicitante_descricao.Visible = true;

                this.estabelecimento_codigo = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Estabelec.", fieldName: "estabelecimento_codigo");
                this.estabelecimento_codigo.Visible = true;
                this.estabelecimento_codigo.MinWidth = 40;
                this.estabelecimento_codigo.MaxWidth = 80;
            }

            this.produto = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Produto", fieldName: "produto");
            this.produto.Visible = true;

            this.cliente = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Cliente", fieldName: "cliente");
            this.cliente.Visible = true;

            this.contrato = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Contrato", fieldName: "contrato_codigo");
            this.contrato.Visible = true;

            this.serie = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Série", fieldName: "serie");
            this.serie.Visible = true;

            this.componente = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Componente", fieldName: "componente");
            this.componente.Visible = true;

            this.lastupdate = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Criação", fieldName: "lastupdate");
            this.lastupdate.Visible = true;

            this.inconsistencia = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Inconsistência", fieldName: "inconsistencia");
            this.inconsistencia.Visible = true;

            // The only editable, focusable column; its button editor is the entry point for
            // AlteraStatus.
            this.acoes = LayoutControlComponentDesigner.GridView().CreateColumn(baseView: this.view_resumo, caption: "Ações", fieldName: "acoes");
            this.acoes.Visible = true;
            this.acoes.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            this.acoes.OptionsColumn.AllowEdit = true;
            this.acoes.OptionsColumn.AllowFocus = true;

            this.repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = TextEditStyles.HideTextEditor;

            this.acoes.ColumnEdit = this.repositoryItemButtonEdit1;
            // Only the default button of the editor is configured, so any click on it raises
            // ButtonClick.
            this.repositoryItemButtonEdit1.Buttons[0].Kind = ButtonPredefines.Glyph;
            this.repositoryItemButtonEdit1.Buttons[0].Caption = "Retornar à Triagem";
            this.repositoryItemButtonEdit1.ButtonClick += this.AlteraStatus;

            // Runs for each cell while painting. If the grid has no data source yet, it triggers a
            // load first and skips styling when the source is still null afterwards.
            this.view_resumo.RowCellStyle += (object sender, RowCellStyleEventArgs e) =>
            {
                ColumnView colview = sender as ColumnView;
                GridView view = sender as GridView;
                if (this.view_resumo.DataSource == null)
                {
                    this.RefreshPanel(null, null);
                }
                if (view_resumo.DataSource == null)
                {
                    return;
                }
                // The focused row is drawn in bold Arial 10 and every other row in regular Arial
                // 10. A new Font is created on each cell paint.
                e.Appearance.Font = e.RowHandle != colview.FocusedRowHandle
                    ? (e.Appearance.Font = new Font("Arial", 10, FontStyle.Regular))
                    : (e.Appearance.Font = new Font("Arial", 10, FontStyle.Bold));

                // Every styled cell gets the same light yellow background, regardless of row
                // parity.
                e.Appearance.BackColor = Color.LightYellow;
            };

            // Checked by default, so Painel_Shown starts the timer enabled unless the user unticks
            // it.
            ce_autorefresh = LayoutControlComponentDesigner.CheckEdit().Create("Atualizar painel automaticamente");
            ce_autorefresh.Checked = true;

            // The two branch filters are shown only when requester branches are enabled,
            // matching the columns that exist.
            this.pesquisa = new FiltroPesquisaOrdemExpedicao(host: this, view: view_resumo)
                .AddTexto(rotulo: "Ordem de Triagem", campo: "ordemexpedicao", visivel: true)
                .AddTexto(rotulo: "O.S", campo: "ordemservico", visivel: true)
                .AddTexto(rotulo: "Contrato", campo: "contrato_codigo", visivel: true)
                .AddTexto(rotulo: "Estabelecimento", campo: "estabelecimento_codigo", visivel: UtilizaEstabelecimentoSolicitante)
                .AddTexto(rotulo: "Estabelec. Solic.", campo: "estabelecimentosolicitante_descricao", visivel: UtilizaEstabelecimentoSolicitante)
                .AddTexto(rotulo: "Cliente", campo: "cliente", visivel: true)
                .AddTexto(rotulo: "Série", campo: "serie", visivel: true)
                .AddTexto(rotulo: "Produto", campo: "produto", visivel: true)
                .AddData(rotulo: "Data", campo: "data", visivel: true);


            // GetLayout needs the filter, checkbox, button and grid created above, so it must come
            // after them. The first data load runs before the layout is added to the form.
            this.GetLayout();
            InitializeComponent();
            RefreshPanel(null, null);
            this.WindowState = FormWindowState.Maximized;
            this.Controls.Add(LayoutViewEdit.Layout);

            // The timer is only switched on once the form is visible. On closing, it is turned off
            // and disposed.
            this.Shown += Painel_Shown;
            this.FormClosing += Painel_FormClosing;
        }

        /// <summary>
        /// Lazily creates Controller, which RetornarATriagem then uses for the update. It does
        /// nothing if the focused row is not a PainelExpedicaoEntity, for example when no row is
        /// focused.
        /// </summary>
        private void AlteraStatus(object sender, EventArgs e)
        {
            if (Controller == null)
            {
                Controller = new OrdemExpedicaoItemController();
            }

            var painel = this.view_resumo.GetFocusedRow() as PainelExpedicaoEntity;
            if (painel == null)
            {
                return;
            }

            // The grid row only carries ra_item, so the full item entity is reloaded by that key
            // before it is changed.
            var OrdemExpedicaoItem = Controller.RetriveOne(x => x.ra_item == painel.ra_item);

            RetornarATriagem(OrdemExpedicaoItem: OrdemExpedicaoItem);


        }

        /// <summary>
        /// Clears the item's movement, sets it back to Separado and lowers the panel flag, then
        /// saves it. After a successful save the refresh no longer returns this row, because
        /// RefreshPanel filters on coalesce(painelmanutencao,false).
        /// </summary>
        private void RetornarATriagem(OrdemExpedicaoItemEntity OrdemExpedicaoItem)
        {
            OrdemExpedicaoItem.movimento = null;
            OrdemExpedicaoItem.status = SituacaoOrdemExpedicaoItem.Separado;
            OrdemExpedicaoItem.painelmanutencao = false;
            var result = this.Controller.Update(OrdemExpedicaoItem);
            if (result.HasError())
            {
                GUI.ErrorMessage(result.Mensagem);
                return;
            }
            GUI.InfoMessage("Retorno à triagem realizado com sucesso.");
            RefreshPanel(null, null);
        }

        /// <summary>
        /// If the item has no movement yet, CriaMovimento creates one and stores its id on the
        /// item, and the item is saved with that id. The movement is then loaded and opened in a
        /// modal editor with the allowed asset statuses.
        /// </summary>
        private void IndicarDestino(OrdemExpedicaoItemEntity OrdemExpedicaoItem)
        {
            if (OrdemExpedicaoItem.movimento == Guid.Empty || OrdemExpedicaoItem.movimento == null)
            {
                var result = CriaMovimento(OrdemExpedicaoItem);
                if (result.HasError())
                {
                    GUI.ErrorMessage(result.Mensagem);
                    return;
                }

                result = this.Controller.Update(OrdemExpedicaoItem);
                if (result.HasError())
                {
                    GUI.ErrorMessage(result.Mensagem);
                    return;
                }
            }

            MovimentoEntity movimentoEntity;

            using (var controller = new MovimentoController())
            {
                movimentoEntity = controller.RetriveOne(x => x.movimento == OrdemExpedicaoItem.movimento);
            }

            new MovimentoViewEdit(naoCancela: true, SituacoesParaMovimentar: SituacoesDeAtivoParaMovimentar)
                .ConfigureLayoutViewEdit(a_layoutMode: YodaViewLayoutMode.Web, a_entity: movimentoEntity)
                .ShowModal();

            // Reloads the movement after the editor closes and compares it with the copy loaded
            // before. Only an Aberto to Processado transition leads to the item query and the
            // second refresh.
            RefreshPanel(null, null);
            MovimentoEntity MovimentoNovo;
            using (var controller = new MovimentoController())
            {
                MovimentoNovo = controller.RetriveOne(x => x.movimento == OrdemExpedicaoItem.movimento);
            }
            if (MovimentoNovo.situacao == SituacaoMovimento.Processado && movimentoEntity.situacao == SituacaoMovimento.Aberto)
            {
                MovimentoItemController itemController = new MovimentoItemController();
                var retorno = itemController.RetriveAll(x => x.movimento == MovimentoNovo.movimento);
                RefreshPanel(null, null);
            }
        }

        /// <summary>
        /// Builds a stock movement for one item. It loads the order by ra, the first non-expedition
        /// stock location of the order's establishment, and the asset by objetoservicobase. It then
        /// inserts a movement and one movement item. On success, it writes the new movement id onto
        /// the passed item without saving it; IndicarDestino performs that save.
        /// </summary>
        private APIResultSet CriaMovimento(OrdemExpedicaoItemEntity ordemExpedicaoItem)
        {
            OrdemExpedicaoEntity ordemexpedicao;
            using (var controller = new OrdemExpedicaoController())
            {
                ordemexpedicao = controller.RetriveOne(x => x.ra == ordemExpedicaoItem.ra);
            }

            LocalDeEstoqueEntity localdestoqueentity;
            using (var controller = new LocalDeEstoqueController())
            {
                localdestoqueentity = controller.RetriveAll(x => x.estabelecimento == ordemexpedicao.estabelecimento && x.expedicao == false).FirstOrDefault();
            }

            BaseAtivoEntity baseAtivoEntity;
            using (var controller = new BaseAtivoController())
            {
                baseAtivoEntity = controller.RetriveOne(x => x.objetoservicobase == ordemExpedicaoItem.objetoservicobase);
            }
            //Verifica se a ordem de serviço é entrega
            // Se for entrega, define o estoque destino como o local de estoque do ativo
            var ordemDeServico = new OrdemServicoController().RetriveAll(x => x.ordemservico == ordemexpedicao.documento).FirstOrDefault();
            bool ordemServicoEstericaEntrega = false;
            if (ordemDeServico != null)
            {
                ordemServicoEstericaEntrega = ordemDeServico.OrdemServicoCategoria.isEntrega_v2();
            }
            // For a delivery service order, the found location's id is overwritten with the
            // asset's own stock location. The destination chosen below then equals the origin,
            // unless the configuration leaves the destination empty.
            if (ordemServicoEstericaEntrega && localdestoqueentity != null)
            {
                localdestoqueentity.localdeestoque = baseAtivoEntity.localdeestoque.Value;
            }

            // Returns an APIResultSet with Codigo "ERRO" instead of throwing. Callers detect it
            // with HasError and show Mensagem.
            if (localdestoqueentity == null)
            {
                return new APIResultSet()
                {
                    Codigo = "ERRO",
                    Mensagem = "Não foi possível localizar o local de estoque"
                };
            }

            MovimentoEntity movimentoEntity = new MovimentoEntity();
            movimentoEntity.movimento = Guid.NewGuid();
            movimentoEntity.localdeestoque_origem = baseAtivoEntity.localdeestoque.Value;
            movimentoEntity.situacao = SituacaoMovimento.Aberto;
            // When this setting is on, the destination is left as Guid.Empty, both on the id and
            // on any loaded destination entity, so the user must pick one in the movement editor.
            if (ConfiguracoesController.getConfigurationBool(LocacoesConfig.NaoSugerirEstoqueDestinoPadraoTriagem))
            {
                if (movimentoEntity.LocalDeEstoqueDestino != null)
                {
                    movimentoEntity.LocalDeEstoqueDestino.localdeestoque = System.Guid.Empty;
                }
                movimentoEntity.localdeestoque_destino = Guid.Empty;
            }
            else
            {
                movimentoEntity.localdeestoque_destino = localdestoqueentity.localdeestoque;
            }

            APIResultSet result;
            using (var controller = new MovimentoController())
            {
                result = controller.Insert(movimentoEntity);
            }

            // A failed movement insert is returned as-is, and no item is inserted.
            if (result.HasError())
            {
                return result;
            }

            // The movement item links the new movement to the asset's product and service object.
            // Both ids are generated here with Guid.NewGuid before insert.
            var movimentoItemEntity = new MovimentoItemEntity();
            movimentoItemEntity.movimento = movimentoEntity.movimento;
            movimentoItemEntity.movimentoitem = Guid.NewGuid();
            movimentoItemEntity.produto = baseAtivoEntity.produto.Value;
            movimentoItemEntity.objetoservicobase = baseAtivoEntity.objetoservicobase;
            using (var controller = new MovimentoItemController())
            {
                result = controller.Insert(movimentoItemEntity);
            }

            if (result.HasError())
            {
                return result;
            }

            // Set only after both inserts succeed, so on any error the caller's item keeps its
            // previous movement value.
            ordemExpedicaoItem.movimento = movimentoEntity.movimento;

            return result;
        }

        /// <summary>
        /// Lays out two rows: the first holds the search field, the auto-refresh checkbox and the
        /// refresh button, and the second holds the grid. Build is called once here; the
        /// constructor then adds LayoutViewEdit.Layout to the form's controls.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow()
                    .NewItem(this.pesquisa.Campo, 1, 4, 1, true).SetSpacing(0, 0, 10, 10).BackToRow()
                    .NewItem(this.ce_autorefresh, 7, 3, 1, true).SetSpacing(0, 0, 20, 10).BackToRow()
                    .NewItem(this.btn_atualizar, 12, 1, 1, true).BackToRow().BackToLayoutControl()
                .GetRow()
                    .NewItem(this.grid_resumo, 1, true).BackToRow()
                .BackToLayoutControl().Build();

            return this.LayoutViewEdit;
        }

        /// <summary>
        /// GetRefreshTimer creates a timer if none exists yet. Closing therefore always has an
        /// instance to disable and dispose.
        /// </summary>
        void Painel_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.GetRefreshTimer().Enabled = false;
            this.GetRefreshTimer().Dispose();
        }

        /// <summary>
        /// Sets the timer's state from the checkbox, then subscribes so later toggles enable or
        /// disable it. The subscription is added on each Shown event.
        /// </summary>
        void Painel_Shown(object sender, EventArgs e)
        {
            this.GetRefreshTimer().Enabled = this.ce_autorefresh.Checked;

            ce_autorefresh.CheckedChanged += (_sender, _e) =>
            {
                this.GetRefreshTimer().Enabled = (_sender as DevExpress.XtraEditors.CheckEdit).Checked;
            };
        }

        /// <summary>
        /// Created once and cached in RefreshTimer. The configured period is in seconds, so the
        /// default of 30 gives an Interval of 30 × 1000 = 30000 ms.
        /// </summary>
        protected System.Timers.Timer GetRefreshTimer()
        {
            if (this.RefreshTimer == null)
            {
                this.RefreshTimer = new System.Timers.Timer();
                this.RefreshTimer.Interval = RefreshTimerPeriod() * 1000;
                this.RefreshTimer.Enabled = this.ce_autorefresh.Checked;
                this.RefreshTimer.Elapsed += RefreshTimer_Elapsed;
            }
            return this.RefreshTimer;
        }

        private int RefreshTimerPeriod()
        {
            // Passes "30" as the default for the TempoLimiteAtualizacaoExpedicao setting; the
            // value is read in seconds.
            return new ConfiguracoesController().getConfigurationInt(LocacoesConfig.TempoLimiteAtualizacaoExpedicao, Default: "30");
        }

        /// <summary>
        /// With no SynchronizingObject set, System.Timers.Timer raises Elapsed on a thread-pool
        /// thread. A tick is skipped while a search filter is active, so the user's filtered view
        /// is not reloaded under them.
        /// </summary>
        void RefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (pesquisa.PossuiFiltroAtivo())
            {
                return;
            }
            RefreshPanel(sender, e);
        }

        /// <summary>
        /// Clears the grid, then loads rows by one of two rules: establishment ids when
        /// arrays_ids_estabelecimentos is set, otherwise RAs when the list is non-empty. When
        /// neither is available, the grid stays empty. All grid access goes through UpdateUI.
        /// </summary>
        private void RefreshPanel(object Sender, EventArgs e)
        {
            grid_resumo.UpdateUI(() =>
            {
                grid_resumo.DataSource = null;
            });
            // Built before the emptiness check and used only in the establishment branch. With ids
            // X it yields "Any(array[X])".
            String selectEstabelecimentos = "Any(array[" + this.arrays_ids_estabelecimentos + "])";

            if (!String.IsNullOrEmpty(this.arrays_ids_estabelecimentos))
            {
                YodaViewDTO<PainelExpedicaoEntity> dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();

                String sqlSelect = YodaSqlConstructorSingleton.GetInstance().GetConstructor().ReturnSelectPadrao(dto);
                // With requester branches enabled, rows are matched on the requesting
                // establishment instead of the owning one, giving for example "WHERE
                // coalesce(painelmanutencao,false) and estabelecimentosolicitante::text =
                // Any(array[X])".
                String coluna = UtilizaEstabelecimentoSolicitante ? "estabelecimentosolicitante" : "estabelecimento";

                sqlSelect += string.Format(" WHERE coalesce(painelmanutencao,false) and {0}::text = {1}", coluna, selectEstabelecimentos);
                grid_resumo.UpdateUI(() =>
                {
                    grid_resumo.DataSource = YodaExtensionEntity.ParserFromReader(YodaSqlConstructorSingleton.GetInstance().GetConstructor().ExecSQL(sqlSelect), dto);
                });
            }
            else if (RAs != null && RAs.Count > 0)
            {
                YodaViewDTO<PainelExpedicaoEntity> dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();
                var sql = YodaSqlConstructorSingleton.GetInstance().GetConstructor().ReturnSelectPadrao(dto);
                // Each RA is quoted by ToQuotedStr and joined with commas. For two ids this gives
                // "ra IN (q1,q2)", and only rows with sinal = 1 and the panel flag set are kept.
                sql += string.Format(" WHERE (ra IN ({0})) AND (sinal = {1}) and coalesce(painelmanutencao,false)  ",
                                                string.Join(",", this.RAs.Select(ra => ra.ToQuotedStr())),
                                                (short)1);

                grid_resumo.UpdateUI(() =>
                    {
                        grid_resumo.DataSource = YodaExtensionEntity.ParserFromReader(YodaSqlConstructorSingleton.GetInstance().GetConstructor().ExecSQL(sql), dto);
                    }
                );
            }
            // Runs after either branch, and also when nothing was loaded, so columns are re-fitted
            // to the current contents.
            grid_resumo.UpdateUI(() =>
            {
                view_resumo.BestFitColumns();
                grid_resumo.Refresh();
            });
        }

        /// <summary>
        /// Disposes the designer component container when present, then the form itself. The
        /// refresh timer is not part of components; it is disposed in Painel_FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the form's name, title and base client size. The constructor later maximizes the
        /// window, so the 768 × 253 size only applies when the window is restored.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PainelManutencao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "PainelManutencao";
            this.Text = "Painel de Manutenção";
            this.ResumeLayout(false);

        }
    }
}
