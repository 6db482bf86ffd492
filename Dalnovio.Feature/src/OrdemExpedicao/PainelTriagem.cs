/*
 * Shows a maximized grid of items in the Separado state, with sinal 1 and not flagged
 * painelmanutencao, and lets the user send each one to a stock movement. Rows are loaded either
 * for the establishments picked at start-up or for a given list of RAs. The constructor builds the
 * grid, search filter, equipment lookup and auto-refresh check, lays them out, then loads data
 * through RefreshPanel, which also rebuilds the equipment lookup from the loaded rows. A row's
 * button and a scanned or chosen equipment serial both lead to IndicarDestino, which creates a
 * movement when the item has none, opens the movement editor modally and reloads the panel. A
 * lazily created System.Timers.Timer, started when the form is shown, repeats RefreshPanel unless
 * a search filter is active; closing the form stops and disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Dalnovio.Common.Utils;
using System.Drawing.Drawing2D;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using DevExpress.XtraEditors.Controls;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.API;
using System.Timers;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Dalnovio.Feature.Componentes;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Resource;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class PainelTriagem : Form
    {
        #region "Properties"

        /// <summary>
        /// IDs passed to the constructor. When non-empty, the establishment picker is skipped and
        /// RefreshPanel filters rows by ra IN this list.
        /// </summary>
        private List<Guid> RAs { get; set; }

        /// <summary>
        /// Created on first use by GetRefreshTimer; read it through that method rather than
        /// directly, since it stays null until then.
        /// </summary>
        protected System.Timers.Timer RefreshTimer { get; set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private SimpleButton btn_atualizar { get; set; }

        private TableLayoutControlDesigner LayoutGeralResumo { get; set; }

        private GridControl grid_resumo { get; set; }

        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }

        private DevExpress.XtraGrid.Columns.GridColumn data { get; set; }

        private DevExpress.XtraGrid.Columns.GridColumn ordemexpedicao { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn ordemservico { get; set; }

        /// <summary>
        /// Created only when UtilizaEstabelecimentoSolicitante is true, so it stays null otherwise.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn estabelecimentosolicitante_descricao;

        /// <summary>
        /// Created under the same condition as the column above, with its width held between 40 and
        /// 80.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn estabelecimento_codigo;
        private DevExpress.XtraGrid.Columns.GridColumn produto { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn cliente { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn contrato { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn componente { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn serie { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn lastupdate { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumn acoes { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn inconsistencia { get; set; }
        private RepositoryItemButtonEdit repositoryItemButtonEdit1 { get; set; }
        /// <summary>
        /// Created lazily by AlteraStatus or SelecionandoAtivo, whichever runs first, and then
        /// reused by both and by IndicarDestino.
        /// </summary>
        public OrdemExpedicaoItemController Controller { get; private set; }
        private GridLookUpEdit le_equipamento { get; set; }
        private CheckEdit ce_autorefresh { get; set; }
        /// <summary>
        /// Set to true only when the user picks establishments in the constructor.
        /// </summary>
        public bool comEstabelecimento { get; set; }
        /// <summary>
        /// Id list returned by the establishment picker. It is spliced verbatim into the SQL array
        /// literal in RefreshPanel, and when it is non-empty that branch wins over RAs.
        /// </summary>
        public string arrays_ids_estabelecimentos { get; set; }
        /// <summary>
        /// Read once from configuration in the constructor. It decides whether the two
        /// establishment columns and search fields exist and which column RefreshPanel compares
        /// against the chosen ids.
        /// </summary>
        public bool UtilizaEstabelecimentoSolicitante { get; }
        /// <summary>
        /// Builds a new array on each read; it is handed to MovimentoViewEdit as the asset
        /// situations the editor works with.
        /// </summary>
        private SituacaoAtivo[] SituacoesDeAtivoParaMovimentar => new SituacaoAtivo[] { SituacaoAtivo.Disponivel, SituacaoAtivo.Triagem, SituacaoAtivo.Transporte, SituacaoAtivo.Locado, SituacaoAtivo.Manutencao };

        #region "Filtro"
        private Dalnovio.Feature.Componentes.FiltroPesquisaOrdemExpedicao pesquisa;
        #endregion

        #region "Configs"
        public object ConfigController { get; private set; }

        /// <summary>
        /// Expression-bodied, so each access constructs a fresh ConfiguracoesController.
        /// </summary>
        private ConfiguracoesController ConfiguracoesController => new ConfiguracoesController();
        #endregion

        /// <summary>
        /// Nothing assigns this, so Dispose skips it while it is null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region "Constructors"

        public PainelTriagem(List<Guid> ListaRA = null)
        {
            // Must be read before the columns are created, because it decides which establishment
            // columns and search fields are added below.
            UtilizaEstabelecimentoSolicitante = new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante);

            // With a non-empty list, the panel works on those RAs alone and no establishment is
            // asked for.
            if (ListaRA != null && ListaRA.Count > 0)
                RAs = ListaRA;
            else
            {
                var form = new EstabelecimentoMultiSelect();
                // The picker dialog is opened only when no id list is already present and a valid
                // establishment exists.
                if (!form.sem_estabelecimento_valido && string.IsNullOrEmpty(form.array_ids))
                {
                    form.CallForm(false, false, true);
                }
                // The constructor stops here when no establishment was chosen, so none of the
                // layout, grid, events or data loading below are set up on this form.
                if (string.IsNullOrEmpty(form.array_ids) || form.sem_estabelecimento_valido)
                {
                    GUI.AlertMessage("Não foi possível selecionar nenhum estabelecimento.");
                    return;
                }
                this.UpdateUI(() => {
                    comEstabelecimento = true;
                    arrays_ids_estabelecimentos = form.array_ids;
                });
            }

            // All controls are placed into this designer in GetLayout, and its Layout is added to
            // the form at the end of the constructor.
            LayoutViewEdit = new TableLayoutControlDesigner(0, /*largura horizontal*/ true);

            SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = true;

            btn_atualizar = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh(), true);
            // The refresh button runs the same reload that the timer and the constructor use.
            btn_atualizar.Click += RefreshPanel;

            grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Painel de Triagem");

            view_resumo = LayoutControlComponentDesigner.GridView().Create(grid_resumo, "");
            // Even and odd rows drop their own back colours, leaving colour to the RowCellStyle
            // handler below, while the focused and selected rows keep highlighting.
            view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            

            view_resumo.Appearance.FocusedRow.Options.UseBackColor = true;
            view_resumo.Appearance.SelectedRow.Options.UseBackColor = true;
            view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;
            view_resumo.OptionsSelection.EnableAppearanceFocusedRow = true;


            view_resumo.Appearance.FocusedRow.Options.UseBorderColor = true;


            data = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Data", "data");
            data.Visible = true;

            ordemexpedicao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Ordem Triagem", "ordemexpedicao");
            ordemexpedicao.Visible = true;
            
            ordemservico = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "O.S", "ordemservico");
            ordemservico.Visible = true;
            // The establishment columns exist only under this setting, and the search fields for
            // them are added under the same flag further down.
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

            // The caption says Contrato, but the column binds to the contrato_codigo field.
            contrato = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Contrato", "contrato_codigo");
            contrato.Visible = true;

            serie = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Série", "serie");
            serie.Visible = true;

            componente = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Componente", "componente");
            componente.Visible = true;

            lastupdate = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Criação", "lastupdate");
            lastupdate.Visible = true;

            inconsistencia = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Inconsistência", "inconsistencia");
            inconsistencia.Visible = true;

            // This column carries no data of its own; it hosts the "Indicar Destino" button, which
            // must stay editable and focusable for clicks to register.
            acoes = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Ações", "acoes");
            acoes.Visible = true;
            acoes.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            acoes.OptionsColumn.AllowEdit = true;
            acoes.OptionsColumn.AllowFocus = true;

            repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // With the text editor disabled, the cell works only as a button.
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            acoes.ColumnEdit = repositoryItemButtonEdit1;
            // The first default button of the editor becomes the captioned glyph button.
            this.repositoryItemButtonEdit1.Buttons[0].Kind = ButtonPredefines.Glyph;
            this.repositoryItemButtonEdit1.Buttons[0].Caption = "Indicar Destino";
            // Only the editor's ButtonClick points here, so a single press runs AlteraStatus once.
            this.repositoryItemButtonEdit1.ButtonClick += AlteraStatus;
            

            // Bipagem
            le_equipamento = LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("equipamento", "numero_serie", "Equipamento");
            // Both a key press and a popup close on the lookup go to AtualizaAtivo. The KeyDown
            // overload only reacts to Return and forwards it to the CloseUp overload.
            le_equipamento.Properties.ContextImage = null;
            le_equipamento.KeyDown += AtualizaAtivo;
            le_equipamento.CloseUp += AtualizaAtivo;



            // Formatação
            view_resumo.RowCellStyle += (object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e) =>
            {
                // When the grid has no data yet, drawing a cell triggers a reload; if there is
                // still no data, the cell keeps its default style.
                var View = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                if (view_resumo.DataSource == null)
                    RefreshPanel(null, null);
                if (view_resumo.DataSource == null)
                    return;

                // Example: with the third row focused, its cells draw in bold Arial 10 and every
                // other row in regular Arial 10, all on a light yellow background.
                if (e.RowHandle != View.FocusedRowHandle)
                {
                    e.Appearance.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
                }
                else
                {
                    e.Appearance.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
                }

                e.Appearance.BackColor = Color.LightYellow;

            };
            // Checkbox Autorefresh
            ce_autorefresh = LayoutControlComponentDesigner.CheckEdit().Create("Atualizar painel automaticamente");
            // Starts checked, so the timer runs as soon as the form is shown unless the user
            // unticks it.
            ce_autorefresh.Checked = true;

            // Each field maps a label to the grid field it searches. The two establishment fields
            // pass UtilizaEstabelecimentoSolicitante and the rest pass true, matching which grid
            // columns exist.
            pesquisa = new FiltroPesquisaOrdemExpedicao(this, view_resumo).AddTexto("Ordem de Triagem", "ordemexpedicao", true)
                .AddTexto("O.S", "ordemservico", true)
                .AddTexto("Contrato", "contrato_codigo", true)
                .AddTexto("Estabelecimento", "estabelecimento_codigo", UtilizaEstabelecimentoSolicitante)
                .AddTexto("Estabelec. Solic.", "estabelecimentosolicitante_descricao", UtilizaEstabelecimentoSolicitante)
                .AddTexto("Cliente", "cliente", true)
                .AddTexto("Série", "serie", true)
                .AddTexto("Produto", "produto", true)
                .AddData("Data", "data", true)
                .AddTexto("Inconsistência", "inconsistencia", true);


            // GetLayout needs pesquisa, le_equipamento, ce_autorefresh, btn_atualizar and
            // grid_resumo to exist, so it must run after they are all built.
            GetLayout();
            InitializeComponent();
            // Loads the first rows before the form is shown; the timer is only enabled later, in
            // Painel_Shown.
            RefreshPanel(null, null);
            AtualizaEquipamento();
            this.WindowState = FormWindowState.Maximized;
            this.Controls.Add(LayoutViewEdit.Layout);
            // Timer start is deferred to Shown, and the closing handler stops the timer.
            Shown += Painel_Shown;
            FormClosing += Painel_FormClosing;

        }
        #endregion

        #region "Métodos"

        #region "Bipagem"

        /// <summary>
        /// Wraps the key arguments as the Value of a CloseUpEventArgs. The other overload can then
        /// tell a typed Enter, whose Value is a KeyEventArgs, from a real popup selection.
        /// </summary>
        private void AtualizaAtivo(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                AtualizaAtivo(sender, new CloseUpEventArgs(e));
            }
        }

        private void AtualizaAtivo(object sender, CloseUpEventArgs e)
        {
            // A real popup selection is copied into EditValue unless the popup was cancelled; the
            // Enter path skips this and keeps whatever text is already in the editor.
            if (e.Value != null && e.Value.GetType() != typeof(System.Windows.Forms.KeyEventArgs))
            {
                if (e.CloseMode == PopupCloseMode.Cancel)
                {
                    return;
                }
                
                ((BaseEdit)sender).EditValue = e.Value;
            }

            // An empty editor is alerted on only for the Enter path, so closing an empty popup
            // stays silent.
            if (((BaseEdit)sender).EditValue == null || ((BaseEdit)sender).EditValue.ToString() == string.Empty)
            {
                if ((e.Value != null) && (e.Value.GetType() == typeof(System.Windows.Forms.KeyEventArgs)))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
            }
            else
            {
                // The combo is cleared only after a successful lookup, so a serial that was not
                // found stays in place for correction.
                if (!SelecionandoAtivo(e))
                {
                    return;
                }

                LimparCombosDeBipagem(e);
            }
        }

        /// <summary>
        /// Clears both the editor and the event value, so the next scan starts from an empty combo.
        /// </summary>
        private void LimparCombosDeBipagem(CloseUpEventArgs e)
        {
            le_equipamento.EditValue = null;
            e.Value = null;
        }

        /// <summary>
        /// Returns false, leaving the combo untouched, when the serial does not resolve to an asset
        /// or the asset is on no loaded row. Otherwise it returns true once IndicarDestino has run,
        /// whatever that method did.
        /// </summary>
        private bool SelecionandoAtivo(CloseUpEventArgs e)
        {
            var sucesso = true;

            if (!le_equipamento.TryResolverAtivoPorSerie("no cadastro de ativos", out BaseAtivoEntity ativo))
            {
                return false;
            }

            if (ativo == null)
            {
                GUI.AlertMessage("Não foi possível encontrar o equipamento pelo número de série");
                return false;
            }

            // Only the first loaded row whose equipamento equals the asset's codigo is used. The
            // cast assumes DataSource is the List set by RefreshPanel.
            var painel = ((List<PainelExpedicaoEntity>)view_resumo.DataSource).Where(x => x.equipamento == ativo.codigo)
                         .FirstOrDefault();

            if (painel == null)
            {
                GUI.ErrorMessage("Equipamento não localizado nas Ordens de Triagem!");
                return false;
            }

            if (Controller == null)
            {
                Controller = new OrdemExpedicaoItemController();
            }

            // Loads the persisted item by the row's ra_item, so IndicarDestino works on current
            // database values and not on the grid row.
            OrdemExpedicaoItemEntity OrdemExpedicaoItem = Controller.RetriveOne(x => x.ra_item == (painel.ra_item));

            IndicarDestino(OrdemExpedicaoItem);


            return sucesso;
        }

        #endregion

        /// <summary>
        /// Feeds the equipment lookup with only the assets that appear on loaded rows, ordered by
        /// codigo. It does nothing while the grid is empty.
        /// </summary>
        private void AtualizaEquipamento()
        {
            if (grid_resumo.DataSource == null)
            {
                return;
            }

            // Reads every asset and joins it in memory to the rows with a non-empty equipamento,
            // matching on codigo.
            List<BaseAtivoEntity> list_equipamentos =
                (from ativo in new YodaRepository<BaseAtivoEntity>(false).RetriveAll()
                 join ra_item in ((List<PainelExpedicaoEntity>)grid_resumo.DataSource).Where(x => x.equipamento != "" && x.equipamento != null) on ativo.codigo equals ra_item.equipamento
                 select ativo)
                 .OrderBy(x=> x.codigo)
                 .ToList();

            le_equipamento.UpdateUI(() =>
            {
                le_equipamento.Properties.DataSource = list_equipamentos;
            });
        }

        #region "Eventos"
        /// <summary>
        /// Handles the "Indicar Destino" button. It acts on the focused row, and a focused row that
        /// is not a PainelExpedicaoEntity, or no row at all, does nothing.
        /// </summary>
        private void AlteraStatus(object sender, EventArgs e)
        {
            if (Controller == null)
            {
                Controller = new OrdemExpedicaoItemController();
            }

            var painel = view_resumo.GetFocusedRow() as PainelExpedicaoEntity;

            if (painel == null)
            {
                return;
            }

            OrdemExpedicaoItemEntity OrdemExpedicaoItem = Controller.RetriveOne(x => x.ra_item == (painel.ra_item));

            IndicarDestino(OrdemExpedicaoItem);
        }

        private void IndicarDestino(OrdemExpedicaoItemEntity OrdemExpedicaoItem)
        {
            // An item without a movement gets one first. CriaMovimento writes the new id onto the
            // item in memory only, so Update must follow to store the link; either failure shows
            // the message and stops before the editor opens.
            if (OrdemExpedicaoItem.movimento == Guid.Empty || OrdemExpedicaoItem.movimento == null)
            {
                var retornoMovimento = CriaMovimento(OrdemExpedicaoItem);
                if (retornoMovimento.HasError())
                {
                    GUI.ErrorMessage(retornoMovimento.Mensagem);
                    return;
                }

                retornoMovimento = Controller.Update(OrdemExpedicaoItem);
                if (retornoMovimento.HasError())
                {
                    GUI.ErrorMessage(retornoMovimento.Mensagem);
                    return;
                }
            }

            // The movement is read before the editor opens so its earlier situation can be
            // compared with the one saved afterwards.
            MovimentoEntity MovimentoAntigo;
            using (MovimentoController movimentoController = new MovimentoController())
            {
                MovimentoAntigo = movimentoController.RetriveOne(x => x.movimento == OrdemExpedicaoItem.movimento);
            }

            // ShowModal blocks until the editor closes, so the reload and the second read below
            // see what the user saved.
            new MovimentoViewEdit(true, SituacoesDeAtivoParaMovimentar, true).ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, MovimentoAntigo).ShowModal();

            // The panel reloads after every edit, whether or not anything changed.
            RefreshPanel(null, null);

            MovimentoEntity MovimentoNovo;
            using (MovimentoController movimentoController = new MovimentoController())
            {
                MovimentoNovo = movimentoController.RetriveOne(x => x.movimento == OrdemExpedicaoItem.movimento);
            }


            // Only the change from Aberto to Processado during this edit leads to loading the
            // movement's items and a second reload of the panel.
            if (MovimentoNovo.situacao == SituacaoMovimento.Processado && MovimentoAntigo.situacao == SituacaoMovimento.Aberto)
            {
                MovimentoItemController movimentoItemController = new MovimentoItemController();
                List<MovimentoItemEntity> MovimentosItems = movimentoItemController.RetriveAll(x => x.movimento == MovimentoNovo.movimento);
                RefreshPanel(null, null);
            }
        }

        /// <summary>
        /// Builds an open movement for the item's asset, with one movement item, and returns the
        /// result of the last insert attempted. On success it sets ordemExpedicaoItem.movimento in
        /// memory only, and the caller must persist it.
        /// </summary>
        private APIResultSet CriaMovimento(OrdemExpedicaoItemEntity ordemExpedicaoItem)
        {
            OrdemExpedicaoEntity ordemexpedicao;
            using (OrdemExpedicaoController ordemExpedicaoController = new OrdemExpedicaoController())
            {
                ordemexpedicao = ordemExpedicaoController.RetriveOne(x => x.ra == ordemExpedicaoItem.ra);
            }

            LocalDeEstoqueEntity localDeEstoque;
            using (LocalDeEstoqueController localDeEstoqueController = new LocalDeEstoqueController())
            {
                // Takes the first stock location of the order's establishment with expedicao false
                // as the default destination.
                localDeEstoque = localDeEstoqueController.RetriveAll(x => x.estabelecimento == ordemexpedicao.estabelecimento && x.expedicao == false)
                                                         .FirstOrDefault();
            }

            BaseAtivoEntity ativo;
            using (BaseAtivoController ativoController = new BaseAtivoController())
            {
                // The asset is found through the item's objetoservicobase; its stock location
                // becomes the movement origin and its product goes on the movement item.
                ativo = ativoController.RetriveOne(x => x.objetoservicobase == ordemExpedicaoItem.objetoservicobase);
            }

            //add busca ordem de serviço para chamar a propriedade que foi adicionada na entidade 
            var ordemServicoEntity = new OrdemServicoController().RetriveAll(x => x.ordemservico == ordemexpedicao.documento).FirstOrDefault();

            // Stays false when no service order matches the order's documento, so the default
            // destination from the establishment is kept.
            bool isEntregaV2 = false;
            if (ordemServicoEntity != null)
            {
                isEntregaV2 = ordemServicoEntity.OrdemServicoCategoria.isEntrega_v2();
            }

            //Se for a OS de entrega da nova configuração, pega o estoque do cadastro de ativo
            if (isEntregaV2 && localDeEstoque != null)
            {
                // For a service order whose category reports isEntrega_v2, the chosen location's
                // id is replaced with the asset's own stock location, but only when a location was
                // found.
                localDeEstoque.localdeestoque = ativo.localdeestoque.Value;
            }

            // Fails with code "ERRO" before anything is inserted when no stock location is found,
            // even if the configuration below would leave the destination empty.
            if (localDeEstoque == null)
            {
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Não foi possível localizar o local de estoque"
                };
            }

            MovimentoEntity movimento = new MovimentoEntity();
            movimento.movimento = System.Guid.NewGuid();
            movimento.localdeestoque_origem = ativo.localdeestoque.Value;
            movimento.situacao = SituacaoMovimento.Aberto;
            // The destination establishment comes from the order's OrdemServico, while the origin
            // comes from the asset.
            movimento.estabelecimento_destino = ordemexpedicao.OrdemServico.estabelecimento_id;
           
            /*
             configuração para, caso esteja assinalada, não colocar o local de estoque padrão de locação
             */ 
            var ConfigNaoSugerirEstoqueTriagem = ConfiguracoesController.getConfigurationBool(LocacoesConfig.NaoSugerirEstoqueDestinoPadraoTriagem);
            // When this setting is on, the destination is set to Guid.Empty so the user picks it
            // in the editor; otherwise the stock location found above is suggested.
            if (ConfigNaoSugerirEstoqueTriagem)
            {
                if (movimento.LocalDeEstoqueDestino != null)
                    movimento.LocalDeEstoqueDestino.localdeestoque = System.Guid.Empty ;
                movimento.localdeestoque_destino = System.Guid.Empty;
            }
            else
                movimento.localdeestoque_destino = localDeEstoque.localdeestoque;


            APIResultSet retornoMovimento;
            using (MovimentoController movimentoController = new MovimentoController())
            {
                retornoMovimento = movimentoController.Insert(movimento);
            }

            // A failed movement insert returns before the item is built, leaving
            // ordemExpedicaoItem.movimento unchanged.
            if (retornoMovimento.HasError())
            {
                return retornoMovimento;
            }

            // Links the single item to the movement just inserted through the shared movimento id.
            MovimentoItemEntity movimentoItem = new MovimentoItemEntity();
            movimentoItem.movimento = movimento.movimento;
            movimentoItem.movimentoitem = System.Guid.NewGuid();
            movimentoItem.produto = ativo.produto.Value;
            movimentoItem.objetoservicobase = ativo.objetoservicobase;

            using (MovimentoItemController movimentoItemController = new MovimentoItemController())
            {
                retornoMovimento = movimentoItemController.Insert(movimentoItem);
            }
            if (retornoMovimento.HasError())
            {
                return retornoMovimento;
            }
            // Reached only when both inserts succeeded; IndicarDestino relies on this id being set
            // before it calls Update.
            ordemExpedicaoItem.movimento = movimento.movimento;
            return retornoMovimento;
        }
        #endregion

        /// <summary>
        /// Lays the controls out in two rows: search, equipment lookup, auto-refresh check and
        /// refresh button on top, and the grid alone below. Returns the same designer the
        /// constructor later adds to the form.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(2);

            LayoutViewEdit.GetRow()
                          .NewItem(pesquisa.Campo, 1, 3).SetItemText("Pesquisar")
                          .BackToRow()
                          .NewItem(le_equipamento, 4, 3).SetItemText("Equipamento")
                          .BackToRow()
                          .NewItem(ce_autorefresh, 7, 3)
                          .SetSpacing(bottom: 10, left: 20)
                          .BackToRow()
                          .NewItem(btn_atualizar, 12, 1)
                          .BackToRow()
                          .BackToLayoutControl()

                          .GetRow()
                          .NewItem(grid_resumo)
                          .BackToRow()
                          .BackToLayoutControl()
                          .Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Stops and disposes the timer so Elapsed no longer reloads a closed form. If the timer
        /// was never created, GetRefreshTimer creates it here only for it to be disposed.
        /// </summary>
        private void Painel_FormClosing(object sender, FormClosingEventArgs e)
        {
            GetRefreshTimer().Enabled = false;
            GetRefreshTimer().Dispose();
        }

        /// <summary>
        /// The CheckedChanged handler is attached only once the form is shown, and from then on
        /// ticking or unticking the check starts or stops the timer.
        /// </summary>
        private void Painel_Shown(object sender, EventArgs e)
        {
            GetRefreshTimer().Enabled = ce_autorefresh.Checked;
            ce_autorefresh.CheckedChanged += (_sender, _e) => { GetRefreshTimer().Enabled = (_sender as CheckEdit).Checked; };
        }

        #region "Eventos de Atualização"

        /// <summary>
        /// Creates the timer on first call with its period and Elapsed handler, then returns the
        /// same instance every time.
        /// </summary>
        protected System.Timers.Timer GetRefreshTimer()
        {
            if (RefreshTimer == null)
            {
                RefreshTimer = new System.Timers.Timer();

                // The configured value is in seconds; for example, 30 gives an Interval of 30000
                // ms.
                RefreshTimer.Interval = (RefreshTimerPeriod() * 1000);
                // Enabled follows the check box at creation; Painel_Shown sets it again anyway.
                RefreshTimer.Enabled = ce_autorefresh.Checked;
                RefreshTimer.Elapsed += RefreshTimer_Elapsed;
            }
            return RefreshTimer;
        }


        private int RefreshTimerPeriod()
        {
            // The setting TempoLimiteAtualizacaoExpedicao is read as an integer, with "30" passed
            // as the default argument.
            return new Configuracoes.ConfiguracoesController().getConfigurationInt(Configuracoes.LocacoesConfig.TempoLimiteAtualizacaoExpedicao, "30");
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread when no SynchronizingObject
        /// is set, so the reload it starts touches the grid only inside UpdateUI calls.
        /// </summary>
        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Automatic reloads are skipped while a search filter is active, so the filtered list
            // is not replaced under the user; the manual button still reloads.
            if (pesquisa.PossuiFiltroAtivo())
            {
                return;
            }

            RefreshPanel(sender, e);
        }

        /// <summary>
        /// Clears the grid, then queries PainelExpedicaoEntity rows in the Separado state with
        /// sinal 1 and no painelmanutencao flag, where a null flag counts as false. The
        /// establishment ids take priority over RAs, and with neither the grid stays empty.
        /// </summary>
        private void RefreshPanel(object Sender, EventArgs e)
        {
            // The situation is compared by the enum's description text, not by its numeric value.
            string situacao = Enumerations.GetEnumDescription(SituacaoOrdemExpedicaoItem.Separado);
            grid_resumo.UpdateUI( () => { grid_resumo.DataSource = null; });
            // The ids are spliced into a PostgreSQL array literal; for example, ids x and y give
            // "Any(array[x,y])", which matches a column equal to either one.
            string array_id = "Any(array[" + arrays_ids_estabelecimentos + "])";
            if (!string.IsNullOrEmpty(arrays_ids_estabelecimentos))
            {
                var dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();
                string command = (YodaSqlConstructorSingleton.GetInstance().GetConstructor() as YodaSQLConstrutorPostgreSQLAdapter).ReturnSelectPadrao<PainelExpedicaoEntity>(dto);
                // Under the solicitante setting, the chosen ids are matched against the requesting
                // establishment instead of the item's own establishment.
                string estabelecimento_coluna = UtilizaEstabelecimentoSolicitante ? "estabelecimentosolicitante" : "estabelecimento";
                // The establishment column is cast to text before comparison, so the ids in the
                // array must be text values.
                command += " WHERE not coalesce(painelmanutencao,false) and situacao = " + situacao.ToQuotedStr() + " and sinal = " + (1).ToString() + " and "+ estabelecimento_coluna + "::text = " + array_id;
                grid_resumo.UpdateUI(() =>
                {
                    grid_resumo.DataSource = YodaSqlConstructorSingleton.GetInstance().GetConstructor()
                    .ExecSQL(command)
                    .ParserFromReader<PainelExpedicaoEntity>(dto);
                });
            }
            else if (RAs != null && RAs.Count > 0)
            {
                var dto = new YodaViewDTO<PainelExpedicaoEntity>();
                dto.Init();
                string sql = (YodaSqlConstructorSingleton.GetInstance().GetConstructor() as YodaSQLConstrutorPostgreSQLAdapter).ReturnSelectPadrao<PainelExpedicaoEntity>(dto);
                // The RA list is quoted item by item and joined with commas; for example, two ids
                // give "ra IN ('a','b')", in that shape.
                sql += string.Format(@" WHERE not coalesce(painelmanutencao,false) and (ra IN ({0})) AND (sinal = {1}) AND (situacao = {2})", 
                                              string.Join(",", RAs.Select(ra => ra.ToQuotedStr())),
                                              1,
                                              situacao.ToQuotedStr());

                grid_resumo.UpdateUI(() =>
                {
                    grid_resumo.DataSource = YodaSqlConstructorSingleton.GetInstance().GetConstructor()
                    .ExecSQL(sql)
                    .ParserFromReader<PainelExpedicaoEntity>(dto);
                });
            }

            grid_resumo.UpdateUI(() => 
            { 
                // Column widths are refitted after each load, so they follow the current data.
                view_resumo.BestFitColumns();
                grid_resumo.Refresh();
            });

            // Rebuilds the equipment lookup from the rows just loaded, so only those assets can be
            // picked.
            AtualizaEquipamento();

        }

        #endregion

        #endregion

        /// <summary>
        /// Frees the designer container when present, then lets Form release its own resources; the
        /// timer is disposed separately in Painel_FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only the form's base scaling, initial size, name and title; the constructor calls
        /// it after GetLayout and then maximizes the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "PainelTriagem";
            this.Text = "Painel de Triagem";
            this.ResumeLayout(false);
        }

    }
}
