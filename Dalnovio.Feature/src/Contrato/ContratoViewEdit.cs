/*
 * Drives the contract edit screen: it shows one contract's header, a set of detail tabs and the
 * actions that run against that contract. The constructor creates the controller and every detail
 * browser once. CreateComponents then builds the editors, buttons and tabs, and GetLayout places
 * them and adds the popup-menu items, so it must run after CreateComponents. ConfigureLookups,
 * Bind, RegisterDetails and RegisterDetailsConstraints wire the lookups, field bindings, detail
 * hosts and per-contract filters onto those objects. Each time the current contract changes,
 * OnChangedCurrent first sets the action buttons from the contract's own flags, and ExibeControles
 * then reshapes tabs and buttons from the business area of the linked business record. Action
 * handlers read the current contract, or its order id, through GetCurrent, call a controller, an
 * API or a dialog, and then refresh either the affected detail or the whole screen.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Data;
using System.Data.SqlClient;
using System.IO;

using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Resource;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.OrdemServico;
using Microsoft.Reporting.WinForms;
using Dalnovio.Feature.Relatorios;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System.Collections.Generic;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.PessoaFisica;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Npgsql;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// An edit screen bound to a single ContratoEntity at a time. Every handler below works on
    /// whatever GetCurrent returns when it runs, so the same handler follows the user as they move
    /// between contracts.
    /// </summary>
    public class ContratoViewEdit : YodaViewEdit<ContratoEntity>
    {
        /// <summary>
        /// Created once in the constructor. GetController returns it for the base framework, and
        /// this class also calls it directly for processing updates, RFC lists and exemption days.
        /// </summary>
        private ContratoController Controller { get; set; }

        /// <summary>
        /// GetLayout_Processamento replaces this on every call, so it holds only the most recently
        /// built processing row.
        /// </summary>
        private TableLayoutControlDesigner LayoutViewEdit_processamentoContrato { get; set; }

        /// <summary>
        /// These three lookup wrappers are assigned in ConfigureLookups. Bind then hands them to
        /// BindTo, so ConfigureLookups has to run before Bind for the bindings to reach a real
        /// lookup.
        /// </summary>
        private EstabelecimentoLeanViewLookup EstabelecimentoLookup { get; set; }
        private ClienteSimpleViewLookup ClienteLookup { get; set; }
        private PessoaFisicaSimpleViewLookup PacienteLookup { get; set; }

        /// <summary>
        /// Header editors. The date and the three search lookups are disabled right after creation,
        /// so the header can only be displayed on this screen, not edited.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit de_data { get; set; }
        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }
        /// <summary>
        /// Each search lookup is paired with the TextEdit that follows it. The lookup wrapper built
        /// in ConfigureLookups takes both as a pair, which is why they are declared together.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_cliente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_cliente { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_paciente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_paciente { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_estabelecimento { get; set; }
        private DevExpress.XtraEditors.TextEdit te_estabelecimento { get; set; }
        private DevExpress.XtraEditors.TextEdit te_tiponegocio { get; set; }
        private DevExpress.XtraEditors.TextEdit te_pedido { get; set; }
        private DevExpress.XtraEditors.TextEdit te_numero_externo { get; set; }

        /// <summary>
        /// Shows ArquivoContrato.nome_arquivo through Bind. The add and remove buttons are shown or
        /// hidden together with it, following usa_complemento in ExibeControles.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_arquivo_contrato { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_arquivo_contrato_adicionar { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_arquivo_contrato_remover { get; set; }

        /// <summary>
        /// Action buttons whose Enabled state is set twice for every contract change: first from
        /// the contract in OnChangedCurrent, then from the business area in ExibeControles.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_nova_entrega { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_encerramento { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_suspensaocobranca { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_reativacaocobranca { get; set; }
        /// <summary>
        /// A popup-menu item rather than a button. It stays null until GetLayout creates it, which
        /// is why OnChangedCurrent checks it before setting Enabled.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem bt_troca_cliente { get; set; }
        private DevExpress.XtraEditors.SimpleButton btn_atualizaprocessamento { get; set; }
        /// <summary>
        /// Month and year inputs for the processing row. btn_atualizaprocessamento reads both when
        /// clicked.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit se_mes { get; set; }
        private DevExpress.XtraEditors.SpinEdit se_ano { get; set; }

        /// <summary>
        /// Hosts every detail tab. ExibeControles finds several tabs by the Name set in
        /// CreateComponents rather than through these fields.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private XtraTabPage tp_detalhe_itemcontrato { get; set; }
        private XtraTabPage tp_detalhe_itemcontrato_naorecorrente { get; set; }
        private XtraTabPage tp_detalhe_faturalocacao { get; set; }
        private XtraTabPage tp_detalhe_ordemservico { get; set; }
        private XtraTabPage tp_detalhe_ocorrenciacontrato { get; set; }
        private XtraTabPage tp_detalhe_docs { get; set; }
        private XtraTabPage tp_itens_pedidos { get; set; }
        private XtraTabPage tp_aditivos { get; set; }
        private XtraTabPage tp_anexos { get; set; }
        private XtraTabPage tp_envios { get; set; }
        private XtraTabPage tp_controle { get; set; }
        private XtraTabPage tp_emails { get; set; }
        private XtraTabPage tp_detalhe_historicotrocacliente { get; set; }

        /// <summary>
        /// Created once in the constructor, attached to their tab or panel in RegisterDetails, and
        /// filtered to the current contract in RegisterDetailsConstraints.
        /// </summary>
        private ItemContratoViewBrowserEditDetail ItemContratoViewDetail { get; set; }
        private ItemContratoNaoRecorrenteViewBrowserEditDetail ItemContratoNaoRecorrenteViewBrowserEditDetail { get; set; }
        private FaturaLocacaoViewBrowserEditDetail FaturaLocacaoViewDetail { get; set; }
        private OrdemServicoViewBrowserEditDetail OrdemServicoViewDetail { get; set; }
        private OcorrenciaContratoViewBrowserEditDetail OcorrenciaContratoViewDetail { get; set; }
        private ContratoProdutoViewBrowserEditDetail ContratoProdutoViewDetail { get; set; }
        private DocumentoRetornoViewBrowserEditDetail DocumentoRetornoViewDetail { get; set; }
        private AditivoContratoViewEditBrowserDetail AditivoViewDetail { get; set; }
        private DocumentoEnvioViewEditBrowserDetail DocEnvioViewDetail { get; set; }
        private AnexoContratoViewEditBrowserDetail AnexoViewDetail { get; set; }
        private ContratoProdutoControleViewBrowserEditDetail ControleViewDetail { get; set; }
        private ContratoEmailsViewBrowserEditDetail EmailsViewDetail { get; set; }
        private HistoricoTrocaClienteContratoViewBrowserEditDetail HistoricoTrocaClienteViewDetail { get; set; }

        /// <summary>
        /// These two tabs do not host their details directly. Each holds a layout that wraps a
        /// panel, and the detail is registered on that panel.
        /// </summary>
        private XtraTabPage tp_detalheItemMontagem { get; set; }
        private XtraTabPage tp_detalheTrocaPrestador { get; set; }
        private PedidoItemMontagemViewBrowserEditDetail ItemMontagemViewDetail { get; set; }
        private Negocio.TrocaPrestadorViewBrowserEditDetail TrocaPrestadorViewDetail { get; set; }
        

        private XtraTabPage tp_geral_resumo_pos { get; set; }
        private TableLayoutControlDesigner LayoutGeralResumo_Pos { get; set; }

        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }
        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn documentogerado { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn numero { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn situacao { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn acoes { get; set; }
        /// <summary>
        /// Created in CreateComponents with Dock set to Fill. GetLayoutItemMontagem and
        /// GetLayoutTrocaPrestador place them in their tabs, and RegisterDetails attaches a detail
        /// to each.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panel_itemMontagem;
        private DevExpress.XtraEditors.PanelControl panelTrocaPrestador;

        /// <summary>
        /// The upload happens in the FileOk handler, which runs only when the user confirms a file.
        /// Cancelling the dialog stores nothing, and the result of ShowDialog is not used.
        /// </summary>
        private void EventArquivoContratoAdicionarOnClick(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // A single filter entry named Documento that accepts .docx, .doc and .pdf files
            // together.
            dialog.Filter = "Documento|*.docx;*.doc;*.pdf";
            dialog.FileOk += EventArquivoContratoSalvarOnClick;
            dialog.ShowDialog();
        }

        /// <summary>
        /// The current contract's custom file is removed at once, with no confirmation question
        /// first.
        /// </summary>
        private void EventArquivoContratoRemoverOnClick(object sender, EventArgs e)
        {
            ArquivoContratoEntity arquivo = new ArquivoContratoEntity();
            ArquivoContratoController controller = new ArquivoContratoController();

            // Only contrato_id is set. The delete targets the custom contract file by contract,
            // not by file.
            arquivo.contrato_id = GetCurrent().contrato;
            APIResultSet result = controller.Delete(arquivo);
            // On error the API message is shown as is. On success a fixed confirmation text is
            // shown.
            if (result.HasError()) GUI.ErrorMessage(result.Mensagem);
            else GUI.InfoMessage("Contrato personalizado removido.");

            // The screen is refreshed whether or not the delete failed, so the file name field
            // matches the stored state.
            NotifyCurrent();
        }

        /// <summary>
        /// Wired to the dialog's FileOk event, so sender is always the OpenFileDialog, and the cast
        /// reads the path the user chose.
        /// </summary>
        private void EventArquivoContratoSalvarOnClick(object sender, EventArgs e)
        {
            ArquivoContratoEntity arquivo = new ArquivoContratoEntity();
            ArquivoContratoController controller = new ArquivoContratoController();
            string nome_arquivo = ((OpenFileDialog)sender).FileName;
            // The pending edits are saved before GetCurrent is read, so the file is attached to
            // the persisted contract id.
            ForceRequestAction(YodaViewAutoSaveRule.Update);

            arquivo.contrato_id = GetCurrent().contrato;
            // This keeps only the part after the last backslash. A path with no backslash keeps
            // the whole name. File.ReadAllBytes below still uses the full path.
            arquivo.nome_arquivo = nome_arquivo.Split('\\')[nome_arquivo.Split('\\').Length - 1];
            // For C:\Docs\contrato.pdf the split gives three parts and nome_arquivo becomes
            // contrato.pdf, while the bytes are still read from the full path. The whole file is
            // loaded into memory and stored as dados.
            arquivo.dados = File.ReadAllBytes(nome_arquivo);
            APIResultSet result = controller.Insert(arquivo);
            if (result.HasError()) GUI.ErrorMessage(result.Mensagem);
            else GUI.InfoMessage("Contrato personalizado salvo.");

            // As in removal, the screen is notified even after a failed insert.
            NotifyCurrent();
        }

        /// <summary>
        /// Builds every detail browser up front so that the later framework calls (RegisterDetails,
        /// RegisterDetailsConstraints, OnChangedCurrent) can reference them without null checks.
        /// The base caption is a placeholder; GetCaption supplies the real title.
        /// </summary>
        public ContratoViewEdit()
            : base("No caption defined.")
        {
            Controller = new ContratoController();
            ItemContratoViewDetail = new ItemContratoViewBrowserEditDetail();
            ItemContratoNaoRecorrenteViewBrowserEditDetail = new ItemContratoNaoRecorrenteViewBrowserEditDetail();
            FaturaLocacaoViewDetail = new FaturaLocacaoViewBrowserEditDetail();
            OrdemServicoViewDetail = new OrdemServicoViewBrowserEditDetail();
            OcorrenciaContratoViewDetail = new OcorrenciaContratoViewBrowserEditDetail();
            ContratoProdutoViewDetail = new ContratoProdutoViewBrowserEditDetail();
            DocumentoRetornoViewDetail = new DocumentoRetornoViewBrowserEditDetail();
            AditivoViewDetail = new AditivoContratoViewEditBrowserDetail();
            AnexoViewDetail = new AnexoContratoViewEditBrowserDetail();
            DocEnvioViewDetail = new DocumentoEnvioViewEditBrowserDetail();
            ControleViewDetail = new ContratoProdutoControleViewBrowserEditDetail();
            EmailsViewDetail = new ContratoEmailsViewBrowserEditDetail();
            HistoricoTrocaClienteViewDetail = new HistoricoTrocaClienteContratoViewBrowserEditDetail();

            // The assembly and provider-change details are built here like the others, but later
            // they are registered on panels instead of tabs.
            ItemMontagemViewDetail = new PedidoItemMontagemViewBrowserEditDetail();
            TrocaPrestadorViewDetail = new TrocaPrestadorViewBrowserEditDetail();

            // The flag and the explicit call are both set, so the provider-change detail starts
            // with its buttons off. It is read-only inside this screen.
            TrocaPrestadorViewDetail.enablebuttons = false;
            TrocaPrestadorViewDetail.EnableButtons(false);

            // Two callbacks are registered on the same detail. After each refresh, one enables
            // closing only when the item list allows it. The other locks the assembly-item buttons
            // while the contract is being finalized.
            ItemContratoViewDetail.CallbackAfterRefresh((o) =>
            {
                // The callback receives the detail itself, so the cast reads its state after each
                // refresh. This can change btn_encerramento after OnChangedCurrent has set it.
                btn_encerramento.Enabled = (o as ItemContratoViewBrowserEditDetail).EncerramentoPossivel();
            });

            ItemContratoViewDetail.CallbackAfterRefresh((o) =>
            {
                // The enablebuttons flag is stored first and then passed to EnableButtons, the
                // same two-step pattern used for the provider-change detail above.
                ItemMontagemViewDetail.enablebuttons = !(o as ItemContratoViewBrowserEditDetail).EmFinalizacao();
                ItemMontagemViewDetail.EnableButtons(ItemMontagemViewDetail.enablebuttons);
            });
        }

        /// <summary>
        /// Returns the constructor's instance, so the base class and this class's handlers share
        /// one controller.
        /// </summary>
        public override YodaController<ContratoEntity> GetController()
        {
            // The base class reads the single controller created in the constructor.
            return Controller;
        }

        /// <summary>
        /// The base components are created first. Every control GetLayout places is created here,
        /// so GetLayout must not run before this method.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            // Edits on this screen go through the dedicated actions and dialogs, so the generic
            // save button is hidden.
            base.LayoutView.sb_save.Visible = false;

            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);
            te_tiponegocio = LayoutControlComponentDesigner.TextEdit().Create(false);
            te_pedido = LayoutControlComponentDesigner.TextEdit().Create(false);
            te_numero_externo = LayoutControlComponentDesigner.TextEdit().Create(false);
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create(false);
            // An empty te_codigo shows "<Automático>" as its null text, so a contract with no code
            // yet displays that placeholder instead of a blank box.
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(te_codigo, "<Automático>");
            de_data = LayoutControlComponentDesigner.DateEdit().Create(true);
            de_data.Enabled = false;
            // Each lookup is disabled right after it is created, so the customer, patient and
            // establishment can only be displayed here.
            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            le_cliente.Enabled = false;
            te_cliente = LayoutControlComponentDesigner.TextEdit().Create(false);
            le_paciente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            le_paciente.Enabled = false;
            te_paciente = LayoutControlComponentDesigner.TextEdit().Create(false);
            le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            le_estabelecimento.Enabled = false;
            te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create(false);




            te_arquivo_contrato = LayoutControlComponentDesigner.TextEdit().Create(false);

            // Alterar opens the file dialog to upload a file. Remover deletes the stored file.
            // Both act at once on the current contract.
            btn_arquivo_contrato_adicionar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Alterar", EventArquivoContratoAdicionarOnClick);
            btn_arquivo_contrato_remover = LayoutControlComponentDesigner.Button().CreateSimpleButton("Remover", EventArquivoContratoRemoverOnClick);

            panel_itemMontagem = new PanelControl();
            panel_itemMontagem.Dock = DockStyle.Fill;

            panelTrocaPrestador = new PanelControl();
            panelTrocaPrestador.Dock = DockStyle.Fill;

            // Tabs are added to tc_detalhe in the order they are created below, which sets the
            // order the user sees before ExibeControles hides any of them.
            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            tp_detalhe_itemcontrato = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Item Contrato");
            tp_detalhe_itemcontrato.Name = "ItemContrato";

            // Both item tabs share the caption "Item Contrato". ExibeControles tells them apart by
            // Name and shows at most one.
            tp_detalhe_itemcontrato_naorecorrente = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Item Contrato");
            tp_detalhe_itemcontrato_naorecorrente.Name = "ItemContrato_NaoRecorrente";

            tp_itens_pedidos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Itens Solicitados");
            tp_itens_pedidos.Name = "ItensPorCategoria";

            tp_detalhe_ordemservico = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Ordens Serviços");
            tp_detalhe_ordemservico.Name = "OrdemServico";

            tp_detalhe_ocorrenciacontrato = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Suspensões");
            tp_detalhe_ocorrenciacontrato.Name = "Suspensoes";

            tp_envios = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Docs. de Envio");
            tp_envios.Name = "DocsEnvio";

            tp_detalhe_docs = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Docs. de Retorno");
            tp_detalhe_docs.Name = "DocsRetorno";

            tp_aditivos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Aditivos");
            tp_aditivos.Name = "Aditivos";

            tp_anexos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Anexos");
            tp_anexos.Name = "Anexos";

            tp_detalhe_faturalocacao = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Faturas de Locação");
            tp_detalhe_faturalocacao.Name = "Fatura";

            tp_controle = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Controle");
            tp_controle.Name = "Controle";

            tp_emails = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Emails");
            tp_emails.Name = "Emails";

            tp_detalhe_historicotrocacliente = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Histórico de Clientes");
            tp_detalhe_historicotrocacliente.Name = "HistoricoTrocaCliente";

            tp_detalheItemMontagem = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Montagem");
            ItemMontagemViewDetail.NotSetDoubleClick = true;
            tp_detalheTrocaPrestador = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Trocas Prestador");
            TrocaPrestadorViewDetail.NotSetDoubleClick = true;

            // Looks up configurable captions by key. The same rule applies to both button labels
            // below.
            ConfigLabelController cfgLabel = new ConfigLabelController();

            string labelnexaentrega = "Nova Entrega";
            string verEntrega = cfgLabel.RetornaValorLabel("aditivo_nova_entrega");
            // An empty configured label keeps the default caption. Any other value replaces it.
            if (verEntrega != "") labelnexaentrega = verEntrega;

            btn_nova_entrega = LayoutControlComponentDesigner.Button().CreateSimpleButton(labelnexaentrega, btn_nova_entregaOnClick);

            // Same rule as above. For example, an empty "retorno_encerramento" keeps
            // "Encerramento", and any other text becomes the button caption.
            String labelEncerramento = "Encerramento";
            String verEncerramento = cfgLabel.RetornaValorLabel("retorno_encerramento");
            if (verEncerramento != "") labelEncerramento = verEncerramento;

            btn_encerramento = LayoutControlComponentDesigner.Button().CreateSimpleButton(labelEncerramento, btn_encerramentoOnClick);

            // Suspension and reactivation open the same form. Only the boolean passed to
            // SuspensaoReativacaoCobranca differs between them.
            btn_suspensaocobranca = LayoutControlComponentDesigner.Button().CreateSimpleButton("Suspensão Cob.", btn_suspensaoCobrancaOnClick);

            btn_reativacaocobranca = LayoutControlComponentDesigner.Button().CreateSimpleButton("Reativação Cob.", btn_reativacaoCobrancaoOnClick);


            se_mes = LayoutControlComponentDesigner.SpinEdit().Create();
            se_ano = LayoutControlComponentDesigner.SpinEdit().Create();
            // The month is bounded to 1–12, so the processing handler only receives a month in
            // that range from the spin editor.
            se_mes.Properties.MinValue = 1;
            se_mes.Properties.MaxValue = 12;
            // The bounds are computed once, when the components are created. A screen left open
            // across New Year keeps the old range.
            se_ano.Properties.MinValue = DateTime.Now.Year - 4;
            se_ano.Properties.MaxValue = DateTime.Now.Year;
            
            // Both editors start at today's date. For example, in March 2025 the month shows 3 and
            // the year shows 2025.
            se_mes.EditValue = DateTime.Now.Month;
            se_ano.EditValue = DateTime.Now.Year;

            btn_atualizaprocessamento = LayoutControlComponentDesigner.Button().CreateSimpleButton("Atualizar Processamento", btn_atualizaprocessamentoOnClick);

        }

        /// <summary>
        /// Called at the end of GetLayout, after the tabs exist. It builds a one-row layout whose
        /// single item is the panel at full width, the same position arguments the full-width rows
        /// of GetLayout use.
        /// </summary>
        private void GetLayoutItemMontagem()
        {
            TableLayoutControlDesigner layoutItemMontagem = new TableLayoutControlDesigner(2, true);

            layoutItemMontagem.GetRow()
                                .NewItem(panel_itemMontagem, 1, 12, 1, true).SetItemText("", false)
                            .BackToRow()
                            .BackToLayoutControl()
                            .Build();

            // The tab holds a layout wrapping the panel, so the detail registered on the panel
            // fills the whole tab.
            tp_detalheItemMontagem.Controls.Add(layoutItemMontagem.Layout);
        }

        /// <summary>
        /// Same construction as GetLayoutItemMontagem, but for the provider-change panel and tab.
        /// </summary>
        private void GetLayoutTrocaPrestador()
        {
            TableLayoutControlDesigner layoutTrocaPrestador = new TableLayoutControlDesigner(2, true);

            layoutTrocaPrestador.GetRow()
                                .NewItem(panelTrocaPrestador, 1, 12, 1, true).SetItemText("", false)
                            .BackToRow()
                            .BackToLayoutControl()
                            .Build();

            tp_detalheTrocaPrestador.Controls.Add(layoutTrocaPrestador.Layout);
        }

        /// <summary>
        /// Opens the selective invoicing form for the contract's order, not for the contract.
        /// Afterwards the assembly-item detail is refreshed through UpdateUI on one of this
        /// screen's buttons.
        /// </summary>
        private void btn_FaturarItensMontagemOnClick(object sender, EventArgs e)
        {
            GerarFaturaSeletivaItensMontagem novoItemMontagem = new GerarFaturaSeletivaItensMontagem(GetCurrent().pedido_id);
            MiscelaniaExtensionForm.CallForm(novoItemMontagem, false, false, true);

            btn_suspensaocobranca.UpdateUI(() =>
            {
                ItemMontagemViewDetail.Refresh();
            });
        }

        private void btn_suspensaoCobrancaOnClick(object sender, EventArgs e)
        {
            // The boolean true selects the suspension mode of the shared form. Afterwards the
            // suspension detail is refreshed to show any new occurrence.
            SuspensaoReativacaoCobranca novoSuspensaoCobranca = new SuspensaoReativacaoCobranca(GetCurrent().contrato, true);
            MiscelaniaExtensionForm.CallForm(novoSuspensaoCobranca, false, false, true);

            btn_suspensaocobranca.UpdateUI(() =>
            {
                OcorrenciaContratoViewDetail.Refresh();
            });
        }

        

        private void btn_reativacaoCobrancaoOnClick(object sender, EventArgs e)
        {
            // The boolean false selects the reactivation mode. The same suspension detail is
            // refreshed afterwards, because reactivations appear in that list as well.
            SuspensaoReativacaoCobranca novoSuspensaoCobranca = new SuspensaoReativacaoCobranca(GetCurrent().contrato, false);
            MiscelaniaExtensionForm.CallForm(novoSuspensaoCobranca, false, false, true);

            btn_reativacaocobranca.UpdateUI(() =>
            {
                OcorrenciaContratoViewDetail.Refresh();
            });
        }
        
        /// <summary>
        /// Sends the chosen month and year to the controller for the current contract. There is no
        /// confirmation step and no refresh afterwards.
        /// </summary>
        private void btn_atualizaprocessamentoOnClick(object sender, EventArgs e)
        {
            int mes, ano;

            try
            {
                // Convert.ToInt32 returns 0 for a null EditValue rather than throwing, so in
                // practice the catch below is reached by non-numeric text.
                mes = Convert.ToInt32(se_mes.EditValue);
                ano = Convert.ToInt32(se_ano.EditValue);
            }
            catch
            {
                GUI.AlertMessage("Não foi possível converter os valores para números inteiros");
                return;
            }
                // Month and year come from spin editors bounded to 1–12 and to the current year
                // minus four up to the current year. In 2025 the year range is 2021–2025. The
                // conversion only fails if EditValue is empty or not numeric.
                Controller.AtualizaProcessamento(mes, ano, GetCurrent().contrato);
        }

        /// <summary>
        /// Opens the closing form built from the business record of this contract's order.
        /// recuperaNegocio can pass null when no record matches.
        /// </summary>
        private void btn_encerramentoOnClick(object sender, EventArgs e)
        {
            Dalnovio.Feature.Negocio.EncerramentoFromOriginal encerramento = new Dalnovio.Feature.Negocio.EncerramentoFromOriginal(recuperaNegocio());
            MiscelaniaExtensionForm.ShowDialog(encerramento);
        }

        /// <summary>
        /// The business record is looked up by the contract's order id, since
        /// NegocioEntity.documento holds the order. The result can be null if no record matches.
        /// </summary>
        private NegocioEntity recuperaNegocio()
        {
            NegocioEntity negocio = new NegocioEntity();
            negocio.documento = GetCurrent().pedido_id;

            // The controller is disposed right after the lookup. Only the returned entity is kept.
            using (NegocioController controller = new NegocioController())
            {
                negocio = controller.RetriveByID(negocio);
            }

            return negocio;
        }

        /// <summary>
        /// After the modal provider-change form closes, the whole screen is refreshed, because the
        /// change can affect the contract and its details.
        /// </summary>
        private void btn_TrocaPrestadorOnClick(object sender, EventArgs e)
        {
            TrocaPrestadorForm encerramento = new TrocaPrestadorForm(recuperaNegocio(), GetCurrent());
            MiscelaniaExtensionForm.ShowDialog(encerramento);

            // The refresh is best effort. If ActionManager is not a YodaViewEditManagerAction, the
            // cast yields null and the resulting exception is only written to the console.
            try
            {
                (ActionManager as YodaViewEditManagerAction<ContratoEntity>).EventRefresh(null, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The customer check runs first, so neither delivery path starts for a blocked customer.
        /// The branch then depends on usa_aditivo of the current contract.
        /// </summary>
        private void btn_nova_entregaOnClick(object sender, EventArgs e)
        {

            ClienteService cliService = new ClienteService();
            // The result is used inverted: a false return blocks the delivery with the
            // "inadimplente" alert. A true return lets it proceed.
            Boolean inadimplente = cliService.ValidarClienteInadimplente(GetCurrent().Cliente.id);

            if (!inadimplente)
            {
                GUI.AlertMessage("Cliente encontra-se inadimplente");
                return;
            }

            // Contracts without amendments create an extra delivery service order directly.
            // Contracts that use amendments open the amendment flow on the business record
            // instead.
            if (GetCurrent().usa_aditivo == false)
            {
                Dalnovio.Feature.OrdemServico.OrdemServicoController controller = new Dalnovio.Feature.OrdemServico.OrdemServicoController();
                // Passes only the order id. The second argument is left null.
                controller.Entrega_Extra(GetCurrent().pedido_id, null);
            }
            else
            {
                NegocioController controller = new NegocioController();
                // Passes both the order id and the contract id, so the amendment is tied to this
                // contract's order.
                controller.AditivoContrato(GetCurrent().pedido_id, GetCurrent().contrato);
            }
        }



        /// <summary>
        /// Each call builds a fresh designer with one row: month, year and the update button.
        /// Unlike the other layouts in this class, no Build call is made on it before it is
        /// returned.
        /// </summary>
        public TableLayoutControlDesigner GetLayout_Processamento()
        {
            LayoutViewEdit_processamentoContrato = new TableLayoutControlDesigner(0, true);

            LayoutViewEdit_processamentoContrato.AddRows(1);

            LayoutViewEdit_processamentoContrato.GetRow()
                .NewItem(se_mes, 1, 2, 1, true).SetItemText("Mês").BackToRow()
                .NewItem(se_ano, 3, 2, 1, true).SetItemText("Ano").BackToRow()
                .NewItem(btn_atualizaprocessamento, 5,3, 1, true)
                .BackToRow()
                .BackToLayoutControl();

            
            return LayoutViewEdit_processamentoContrato;
        }

        /// <summary>
        /// Places the header rows in order: action buttons, code and type, establishment and date,
        /// customer, patient, contract file, external code, then the detail tabs across the full
        /// width. After that it adds the popup-menu items and wraps the two panels in their tabs.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(10);

            LayoutViewEdit.GetRow()
                .NewItem(btn_nova_entrega, 1, 3, 1, true).SetItemText("").BackToRow()
                .NewItem(btn_encerramento, 4, 3, 1, true).SetItemText("").BackToRow()
                .NewItem(btn_suspensaocobranca, 7,3, 1, true).SetItemText("").BackToRow()
                .NewItem(btn_reativacaocobranca, 10, 3, 1, true).SetItemText("").BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_codigo, 1, 3, 1, true).SetItemText("Número").BackToRow()
                .NewItem(te_tiponegocio, 4, 3, 1, true).SetItemText("Tipo de Negócio").BackToRow()
                .NewItem(te_pedido, 7, 3, 1, true).SetItemText("Pedido").BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_estabelecimento, 1, 4, 1, true).SetItemText("Estabelecimento").BackToRow()
                .NewItem(te_estabelecimento, 5, 4, 1, true).BackToRow()
                .NewItem(de_data, 9, 4, 1, true).SetItemText("Data Inicial").BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_cliente, 1, 4, 1, true).SetItemText("Responsável Financeiro").BackToRow()
                .NewItem(te_cliente, 5, 8, 1, true).BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_paciente, 1, 4, 1, true).SetItemText("Paciente").BackToRow()
                .NewItem(te_paciente, 5, 8, 1, true).BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_arquivo_contrato, 1, 8, 1, true).SetItemText("Anexo de contrato personalizado").BackToRow()
                .NewItem(btn_arquivo_contrato_adicionar, 9, 2, 1, true).BackToRow()
                .NewItem(btn_arquivo_contrato_remover, 11, 2, 1, true).BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_numero_externo, 1, 12, 1, true).SetItemText("Código externo").BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(tc_detalhe, 1, 12, 1, true).SetItemText("", false).BackToRow()
                .BackToLayoutControl()


            .Build();

            // The order of these AddItemMenu calls sets each item's position in pm_action.
            // ExibeControles hides one of them by position, so inserting an item above that one
            // shifts the target.
            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_contrato", "Imprimir Contrato", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), EventImprimirContratoOnClick));

            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_informar_isencao", "Dias de Isenção", null, ExibeIsencao));

            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_informar_numero_externo", "Código Externo", null, ExibeNumeroExterno));
            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_af", "Imprimir AF", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), EventImprimirAFOnClick));
            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_folha_rosto", "Imprimir folha de rosto", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), EventImprimirFolhaRostoOnClick));
            // The caption comes from CaptionBtnGerarFaturaItemMontagem, which reads a
            // configuration flag when the menu is built.
            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_imprimir_fatura_itemmontagem", CaptionBtnGerarFaturaItemMontagem(), SimpleSingleton<ResourceImage>.GetInstance().Feature().PriceSmall(), btn_FaturarItensMontagemOnClick));

            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_transferenciaendereco_lote", "Transferência de Endereço em Lote", null, EventTransferenciaEnderecoEmLoteClick));
            AddItemMenu(YodaUtilPopupMenu.NewItem("bt_troca_lote", "Troca em Lote", null, EventTrocaEmLoteClick));

            // Kept in a field, unlike the other menu items, so that OnChangedCurrent can enable or
            // disable it for each contract.
            bt_troca_cliente = YodaUtilPopupMenu.NewItem("bt_troca_cliente", "Trocar Cliente", null, ExibeTrocaCliente);
            AddItemMenu(bt_troca_cliente);

            // These run last because they add layouts to tabs that CreateComponents created and
            // that this method has already placed in tc_detalhe.
            GetLayoutItemMontagem();
            GetLayoutTrocaPrestador();
            return LayoutViewEdit;
        }

        /// <summary>
        /// Opens the batch address-transfer form with the business record and the current contract,
        /// then tries the same full refresh as the provider-change action.
        /// </summary>
        private void EventTransferenciaEnderecoEmLoteClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TransferenciaEnderecoEmLoteForm encerramento = new TransferenciaEnderecoEmLoteForm(recuperaNegocio(), GetCurrent());
            MiscelaniaExtensionForm.ShowDialog(encerramento);

            try
            {
                (ActionManager as YodaViewEditManagerAction<ContratoEntity>).EventRefresh(null, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the batch address transfer, but with the batch exchange form.
        /// </summary>
        private void EventTrocaEmLoteClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TrocaEmLoteForm trocaEmLote = new TrocaEmLoteForm(recuperaNegocio(), GetCurrent());
            MiscelaniaExtensionForm.ShowDialog(trocaEmLote);

            try
            {
                (ActionManager as YodaViewEditManagerAction<ContratoEntity>).EventRefresh(null, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Asks for an invoice of the order's assembly items. Only the documento (the order id) is
        /// filled on the entity. On failure the API message is appended to a fixed prefix.
        /// </summary>
        private void EventGeraFaturaIMOnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PedidoItemMontagemController controller = new PedidoItemMontagemController();
            PedidoItemMontagemEntity entity = new PedidoItemMontagemEntity();
            entity.documento = GetCurrent().pedido_id;
            APIResultSet resultado = controller.GerarFatura(entity);

            if (resultado.HasError())
            {
                GUI.ErrorMessage("Não foi possível gerar a fatura. Mensagem original: "+resultado.Mensagem);
                return;
            }
            GUI.InfoMessage("Geração da fatura realizada com sucesso.");
        }

        /// <summary>
        /// Same flow as the invoice action, but it calls GerarRPS to generate the RPS/DPS document.
        /// </summary>
        private void EventGeraRPSIMOnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PedidoItemMontagemController controller = new PedidoItemMontagemController();
            PedidoItemMontagemEntity entity = new PedidoItemMontagemEntity();
            entity.documento = GetCurrent().pedido_id;
            APIResultSet resultado = controller.GerarRPS(entity);

            if (resultado.HasError())
            {
                GUI.ErrorMessage("Não foi possível gerar o RPS/DPS. Mensagem original: " + resultado.Mensagem);
                return;
            }
            GUI.InfoMessage("Geração do RPS/DPS realizada com sucesso.");
        }


        /// <summary>
        /// Two gates run in order: first a non-empty proposal id, then a configured AF layout on
        /// the business area of the order's business record. Either one failing shows an alert and
        /// prints nothing.
        /// </summary>
        private void EventImprimirAFOnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (AreaNegocioController controller = new AreaNegocioController())
            {
                // The AF needs both a proposal id and a print layout configured on the business
                // area. A layout of 0 is treated the same as none.
                if (GetCurrent().id_proposta != null && GetCurrent().id_proposta != Guid.Empty)
                {
                    Guid pedidoId = GetCurrent().pedido_id;
                    // The order id is copied to a local first, so the predicate compares against a
                    // fixed Guid instead of calling GetCurrent inside the expression.
                    NegocioEntity negocio = new NegocioController().RetriveOne(x => x.documento == pedidoId);
                    if (negocio.AreaNegocio.layout_impressao_af == null || negocio.AreaNegocio.layout_impressao_af == 0 )
                    {
                        GUI.AlertMessage("Layout não definido para AF no Tipo de Negócio.");
                        return;
                    }

                    // id_proposta.Value is read only after the null and empty check above. The AF
                    // module and the business area's AF layout select what is printed.
                    controller.VisualizarPropostaCRM(ModulosIntegracao.AF, GetCurrent().id_proposta.Value, negocio.AreaNegocio.layout_impressao_af, null);
                }
                else
                {
                    GUI.AlertMessage("Não foi possível visualizar a AF.");
                    return;
                }
            }
        }

        /// <summary>
        /// Same gates as the AF print, but checked against the cover-sheet layout, and the
        /// FolhaRosto module is printed.
        /// </summary>
        private void EventImprimirFolhaRostoOnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (AreaNegocioController controller = new AreaNegocioController())
            {
                if (GetCurrent().id_proposta != null && GetCurrent().id_proposta != Guid.Empty)
                {
                    Guid pedidoId = GetCurrent().pedido_id;
                    NegocioEntity negocio = new NegocioController().RetriveOne(x => x.documento == pedidoId);
                    if (negocio.AreaNegocio.layout_impressao_folha_rosto == null || negocio.AreaNegocio.layout_impressao_folha_rosto == 0)
                    {
                        GUI.AlertMessage("Layout não definido para Folha de Rosto no Tipo de Negócio.");
                        return;
                    }

                    controller.VisualizarPropostaCRM(ModulosIntegracao.FolhaRosto, GetCurrent().id_proposta.Value, negocio.AreaNegocio.layout_impressao_folha_rosto, null);
                }
                else
                {
                    GUI.AlertMessage("Não foi possível visualizar a Folha de Rosto.");
                    return;
                }
            }
        }

        /// <summary>
        /// Prints the contract document of the CRM proposal with no layout argument, so this is the
        /// only print action here that does not depend on a business-area layout.
        /// </summary>
        public void EventImprimirContratoOnClick(Object Sender, EventArgs e)
        {
            // Unlike AF and the cover sheet, only null is rejected here. An empty Guid proposal id
            // is passed through. The layout argument is null.
            if (GetCurrent().id_proposta != null)
            {
                using (AreaNegocioController controller = new AreaNegocioController())
                {
                    controller.VisualizarPropostaCRM(ModulosIntegracao.Contrato, GetCurrent().id_proposta.Value, null, null);
                }
            }
            else
            {
                GUI.AlertMessage("Não foi possível identificar o layout");
            }
        }

        /// <summary>
        /// Builds a local RDLC report from RFCEstub tables: one contract header row plus one row
        /// per item with a positive balance. It then shows the report modally.
        /// </summary>
        public void EventImprimirRfcOnClick(Object Sender, EventArgs e)
        {
            LocalReport report = new LocalReport();
            RFCEstub rfcEstub = new RFCEstub();

            // The order id is copied to a local so that the business-record predicate captures a
            // plain Guid.
            Guid id_neg = GetCurrent().pedido_id;
            // Busca itens, indenizações e quantitativos
            List<IndenizacaoRfcEntity> dadosItens = Controller.ListaItensIndenizacao(GetCurrent().contrato);
            NegocioEntity negocio = new NegocioController().RetriveOne(x => x.documento == id_neg);
            List<String> notaRetorno = Controller.ListaNotasRetorno(GetCurrent().contrato);
            String str_notasRetorno = "";

            // The note numbers are joined as "a, b, c". With none, the field stays an empty
            // string.
            if (notaRetorno.Count > 0)
                str_notasRetorno = String.Join(", ", notaRetorno);

            List<String> notaRemessa = Controller.ListaNotasRemessa(GetCurrent().contrato);
            String str_notasRemessa = "";
            if (notaRemessa.Count > 0)
                str_notasRemessa = String.Join(", ", notaRemessa);

            // Header columns in order: contract code, customer trade name, project name, today's
            // date, contract number, shipment notes, return notes. For example, on 5 March 2025
            // the date column holds 05/03/2025.
            rfcEstub.contrato.AddcontratoRow(
                GetCurrent().codigo,
                GetCurrent().Cliente.nomefantasia,
                negocio.Projeto.nome,
                DateTime.Now.ToString("dd/MM/yyyy"),
                GetCurrent().numero.ToString(),
                str_notasRemessa,
                str_notasRetorno
                );
            foreach (IndenizacaoRfcEntity dados in dadosItens)
            {
                // Only items with a positive balance go into the report. Fully returned or
                // over-returned items are left out.
                if (dados.saldo <= 0)
                {
                    continue;
                }
                rfcEstub.itens.AdditensRow(dados.especificacao, dados.peso, dados.object_unidade_codigo, dados.qtd_enviada,
                    dados.qtd_retornada, dados.saldo, dados.qtd_inut, dados.qtd_total, dados.valor_unitario, dados.valor_total);
            }

            // The names given here must match the dataset names the report file expects. This
            // method adds no rows to the two indemnity tables; they are passed as RFCEstub created
            // them.
            report.DataSources.Add(new ReportDataSource("Contrato", rfcEstub.contrato));
            report.DataSources.Add(new ReportDataSource("Itens", rfcEstub.itens));
            report.DataSources.Add(new ReportDataSource("IndenizEsquerda", rfcEstub.inden_esquerda));
            report.DataSources.Add(new ReportDataSource("IndenizDireita", rfcEstub.indeniz_direita));
            // This path is relative, so it is resolved against the process working directory.
            report.ReportPath = "RelatorioFinalContrato.rdlc";
            // Visualizador receives the configured report and is shown as a modal dialog.
            Visualizador v = new Visualizador(report);
            v.ShowDialog();
        }

        /// <summary>
        /// Delegates the decision entirely to EmailContratoController for the given contract.
        /// </summary>
        private bool DeveMostrarAbaDeEmails(ContratoEntity contrato)
        {
            EmailContratoController controller = new EmailContratoController();
            return controller.PodeConfigurarEmailsParaOContrato(contrato);
        }

        /// <summary>
        /// Reads the business record linked to the contract's order and applies its business-area
        /// flags: informa_familia and gerar_itens_nao_recorrentes for the item tabs,
        /// usatrocaprestador, usa_itemmontagem, usa_entrega_parcial, utilizapaciente and
        /// usa_complemento for the other tabs and fields. It then adjusts the action buttons for
        /// the same contract.
        /// </summary>
        public void ExibeControles(ContratoEntity contrato)
        {
            NegocioEntity ultimoNeg = new NegocioController().RetriveOne(x => x.documento == contrato.pedido_id);

            // Se a negocio utilizar gerar datas para itenscontrato o itemcontratorecorrente será ocultado e será exibido o itemcontrato
            bool gerar_itens_nao_recorrentes = false;

            // When informa_familia is set, both item tabs are hidden and "ItensPorCategoria" keeps
            // whatever visibility it had. Otherwise "ItensPorCategoria" is always hidden.
            if (ultimoNeg.AreaNegocio.informa_familia)
            {
                // Each lookup here matches a Name set in CreateComponents, and FirstOrDefault
                // yields null when nothing matches. Renaming a tab there without updating these
                // strings throws a NullReferenceException on every record change.
                tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato").FirstOrDefault().PageVisible = false;
                tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato_NaoRecorrente").FirstOrDefault().PageVisible = false;
            }
            else
            {
                // A null gerar_itens_nao_recorrentes is treated as false. In that case the
                // recurring "ItemContrato" tab is shown and the non-recurring one is hidden.
                // Exactly one of the two item tabs is visible in this branch.
                gerar_itens_nao_recorrentes = ultimoNeg.AreaNegocio.gerar_itens_nao_recorrentes == null ? false : ultimoNeg.AreaNegocio.gerar_itens_nao_recorrentes.Value;
                tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato_NaoRecorrente").FirstOrDefault().PageVisible = gerar_itens_nao_recorrentes;
                tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato").FirstOrDefault().PageVisible = !gerar_itens_nao_recorrentes;
                tc_detalhe.TabPages.Where(x => x.Name == "ItensPorCategoria").FirstOrDefault().PageVisible = false;
            }

            // The provider-change tab follows the flag for each contract, so it appears and
            // disappears as the user moves between contracts of different areas.
            tp_detalheTrocaPrestador.PageVisible = ultimoNeg.AreaNegocio.usatrocaprestador;
            if (ultimoNeg.AreaNegocio.usatrocaprestador)
            {
                // ExibeControles runs on every change of the current contract. MenuGerado keeps
                // the "Trocar Prestador" item from being appended again each time. Once added, the
                // item stays in the menu even when a later contract's business area has
                // usatrocaprestador off. Only the tab visibility follows the current contract.
                if (!MenuGerado)
                {
                    AddItemMenu(YodaUtilPopupMenu.NewItem("bt_trocarprestador", "Trocar Prestador", null, btn_TrocaPrestadorOnClick));
                    MenuGerado = true;
                }
            }

            // The assembly tab and, below, the assembly invoice menu item both follow
            // usa_itemmontagem, so they are shown or hidden together.
            tp_detalheItemMontagem.PageVisible = ultimoNeg.AreaNegocio.usa_itemmontagem;

            // The item at index 5 is the sixth menu entry added in GetLayout,
            // "bt_imprimir_fatura_itemmontagem". This holds only if base.GetLayout adds nothing to
            // pm_action before those calls. Adding or reordering menu items before it makes this
            // line toggle a different action.
            LayoutView.pm_action.ItemLinks[5].Visible = ultimoNeg.AreaNegocio.usa_itemmontagem;

            // The return-documents, amendments and shipment-documents tabs are hidden for every
            // contract, whatever the area. Controle is shown only when the area uses partial
            // delivery.
            tc_detalhe.TabPages.Where(x => x.Name == "DocsRetorno").FirstOrDefault().PageVisible = false;
            tc_detalhe.TabPages.Where(x => x.Name == "Aditivos").FirstOrDefault().PageVisible = false;
            tc_detalhe.TabPages.Where(x => x.Name == "DocsEnvio").FirstOrDefault().PageVisible = false;
            tc_detalhe.TabPages.Where(x => x.Name == "Controle").FirstOrDefault().PageVisible = ultimoNeg.AreaNegocio.usa_entrega_parcial;

            // Both patient controls receive the same negated utilizapaciente value, so the lookup
            // and its text box always switch together.
            LayoutViewEdit.ShowHideControl(le_paciente, !ultimoNeg.AreaNegocio.utilizapaciente);
            LayoutViewEdit.ShowHideControl(te_paciente, !ultimoNeg.AreaNegocio.utilizapaciente);

            // The file name and its two buttons receive the same negated usa_complemento value, so
            // the custom-file row switches as a whole.
            LayoutViewEdit.ShowHideControl(te_arquivo_contrato, !ultimoNeg.AreaNegocio.usa_complemento);
            LayoutViewEdit.ShowHideControl(btn_arquivo_contrato_adicionar, !ultimoNeg.AreaNegocio.usa_complemento);
            LayoutViewEdit.ShowHideControl(btn_arquivo_contrato_remover, !ultimoNeg.AreaNegocio.usa_complemento);

            // btn_nova_entrega stays null until CreateComponents has run. The null check keeps
            // this from touching buttons that do not exist yet.
            if(btn_nova_entrega != null)
            {
                // For a transfer-between-branches or asset-sale contract, all four buttons end up
                // disabled, matching what OnChangedCurrent already did for that contract.
                if (contrato.DeTransferenciaEntreFiliais() || contrato.DeVendaDeAtivos())
                {
                    new SimpleButton[] {
                        btn_encerramento,
                        btn_suspensaocobranca,
                        btn_reativacaocobranca,
                        btn_nova_entrega,
                    }.ToList().ForEach(btn =>
                    {
                        btn.Enabled = false;
                    });
                }
                else
                {
                    // A null flag enables suspension and reactivation. These two buttons are
                    // disabled only when the business area generates non-recurring items.
                    btn_suspensaocobranca.Enabled = ultimoNeg.AreaNegocio.gerar_itens_nao_recorrentes == null ?
                        true :
                        !ultimoNeg.AreaNegocio.gerar_itens_nao_recorrentes.Value;

                    btn_reativacaocobranca.Enabled = ultimoNeg.AreaNegocio.gerar_itens_nao_recorrentes == null ?
                        true :
                        !ultimoNeg.AreaNegocio.gerar_itens_nao_recorrentes.Value;

                    // This runs after OnChangedCurrent has already set the buttons from
                    // podeencerrar, so the values set here win. Suspension and reactivation end up
                    // following gerar_itens_nao_recorrentes rather than podeencerrar. Nova Entrega
                    // follows cancelado and processa_primeira_locacao, ignoring usa_aditivo.
                    btn_nova_entrega.Enabled = !contrato.cancelado && !contrato.processa_primeira_locacao;
                }

            }

            // The assembly column of the item list follows the same usa_itemmontagem flag as the
            // assembly tab.
            ItemContratoViewDetail.MostrarColunaMontagem(ultimoNeg.AreaNegocio.usa_itemmontagem);
        }

        /// <summary>
        /// Binds controls to entity property paths after the base binding. The lookup wrappers bind
        /// to the related objects Cliente, Paciente and Estabelecimento, and the file name uses the
        /// nested path through ArquivoContrato.
        /// </summary>
        public override void Bind(ContratoEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(te_codigo, "codigo");
            BindTo(te_tiponegocio, "tiponegocio");
            BindTo(te_pedido, "pedido");
            BindTo(te_numero_externo, "numero_externo");
            BindTo(de_data, "datainicial");

            BindTo(ClienteLookup, "Cliente");
            BindTo(PacienteLookup, "Paciente");
            BindTo(EstabelecimentoLookup, "Estabelecimento");

            BindTo(te_arquivo_contrato, "ArquivoContrato.nome_arquivo");
        }

        /// <summary>
        /// Each lookup wrapper receives this screen as its owner, together with its search editor
        /// and its text box. This must happen before Bind uses the wrappers.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            EstabelecimentoLookup = new EstabelecimentoLeanViewLookup(this, le_estabelecimento, te_estabelecimento);

            ClienteLookup = new ClienteSimpleViewLookup(this, le_cliente, te_cliente);

            PacienteLookup = new PessoaFisicaSimpleViewLookup(this, le_paciente, te_paciente);
        }

        /// <summary>
        /// Attaches each detail browser to its host. The recurring and non-recurring item details
        /// are both registered, and ExibeControles decides which of their tabs is visible.
        /// </summary>
        public override void RegisterDetails(ContratoEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            base.RegisterDetail(tp_detalhe_itemcontrato_naorecorrente, ItemContratoNaoRecorrenteViewBrowserEditDetail);
            base.RegisterDetail(tp_detalhe_itemcontrato, ItemContratoViewDetail);
            base.RegisterDetail(tp_itens_pedidos, ContratoProdutoViewDetail);
            base.RegisterDetail(tp_detalhe_ordemservico, OrdemServicoViewDetail);
            base.RegisterDetail(tp_detalhe_ocorrenciacontrato, OcorrenciaContratoViewDetail);
            base.RegisterDetail(tp_envios, DocEnvioViewDetail);
            base.RegisterDetail(tp_detalhe_docs, DocumentoRetornoViewDetail);
            base.RegisterDetail(tp_aditivos, AditivoViewDetail);
            base.RegisterDetail(tp_anexos, AnexoViewDetail);
            base.RegisterDetail(tp_controle, ControleViewDetail);
            base.RegisterDetail(tp_emails, EmailsViewDetail);
            base.RegisterDetail(tp_detalhe_historicotrocacliente, HistoricoTrocaClienteViewDetail);

            // These two details are hosted in panels, which GetLayoutItemMontagem and
            // GetLayoutTrocaPrestador place inside their tabs.
            base.RegisterDetail(panel_itemMontagem, ItemMontagemViewDetail);
            base.RegisterDetail(panelTrocaPrestador, TrocaPrestadorViewDetail);
            

            // The invoice detail is registered last, after the panel-hosted details.
            base.RegisterDetail(tp_detalhe_faturalocacao, FaturaLocacaoViewDetail);
        }

        /// <summary>
        /// Worked case: a contract with podeencerrar true, usa_aditivo false and
        /// processa_primeira_locacao false gets all four buttons enabled here. ExibeControles then
        /// resets Nova Entrega to !cancelado &amp;&amp; !processa_primeira_locacao and sets
        /// suspension and reactivation from the area flag.
        /// </summary>
        public override void OnChangedCurrent(ContratoEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Both item browsers receive the entity even though only one of their tabs is visible.
            // That keeps whichever tab ExibeControles shows in sync.
            new IItemContratoBrowserDetail[] { ItemContratoViewDetail, ItemContratoNaoRecorrenteViewBrowserEditDetail }.ToList().ForEach(browser =>
                browser.Configure(entity)
            );

            // Guards against a contract change arriving before CreateComponents has created the
            // buttons.
            if (btn_nova_entrega != null)
            {
                // Transfer-between-branches and asset-sale contracts disable every action button,
                // including the layout's sb_action. ExibeControles then repeats the disable
                // without sb_action, so both paths agree.
                if (entity.DeTransferenciaEntreFiliais() || entity.DeVendaDeAtivos())
                {
                    new SimpleButton[]{
                        btn_encerramento,
                        btn_nova_entrega,
                        btn_suspensaocobranca,
                        btn_reativacaocobranca,
                        LayoutView.sb_action
                    }.ToList().ForEach(btn =>
                    {
                        btn.Enabled = false;
                    });
                }
                else
                {
                    // Closing, suspension and reactivation all mirror podeencerrar here, before
                    // ExibeControles overrides suspension and reactivation.
                    btn_encerramento.Enabled = entity.podeencerrar;
                    btn_suspensaocobranca.Enabled = entity.podeencerrar;
                    btn_reativacaocobranca.Enabled = entity.podeencerrar;
                    btn_nova_entrega.Enabled = !entity.usa_aditivo && entity.podeencerrar && !entity.processa_primeira_locacao;
                }
            }

            if (bt_troca_cliente != null)
            {
                // Changing the customer is allowed exactly when closing is allowed.
                // ExibeTrocaCliente checks the same button again, so the rule holds even if the
                // menu item is reached another way.
                bt_troca_cliente.Enabled = (btn_encerramento != null && btn_encerramento.Enabled);
            }

            // This must run last: ExibeControles overrides the button states set above for the
            // same entity.
            ExibeControles(entity);
        }

        /// <summary>
        /// Three gates run in order: a cancelled contract, closing not enabled, then a confirmation
        /// question. Only after all three does the modal customer-change dialog open.
        /// </summary>
        public void ExibeTrocaCliente(Object Sender, EventArgs e)
        {
            if (GetCurrent().cancelado)
            {
                GUI.ErrorMessage("Não é permitido trocar o cliente de um contrato finalizado.");
                return;
            }

            if ((btn_encerramento != null && !btn_encerramento.Enabled))
            {
                GUI.ErrorMessage("Não é permitido trocar o cliente para este contrato.");
                return;
            }

            if (!GUI.QuestionMessage("Ao trocar o cliente, os períodos anteriores à troca ficarão travados para desprocessamento. Deseja continuar?"))
                return;

            Form frm = new Form();
            frm.Text = "Troca de titularidade";
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.MinimizeBox = false;
            frm.MaximizeBox = false;

            // These locals shadow the screen fields of the same names. Inside this method they
            // always refer to the dialog's own editors.
            SearchLookUpEdit le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            TextEdit te_cliente = LayoutControlComponentDesigner.TextEdit().Create(false);
            MemoEdit me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();

            // The lookup is hosted in a throwaway view and its constraints are cleared, so every
            // customer can be selected.
            ClienteSimpleViewLookup clienteLookup = new ClienteSimpleViewLookup(new YodaViewEdit<ClienteSimpleEntity>("No caption defined."), le_cliente, te_cliente);
            clienteLookup.ClearConstraints();
            clienteLookup.Init();
            clienteLookup.Refresh();

            // The button is created with no handler, and the Click delegate is attached below so
            // it can capture the dialog's lookup, memo and form.
            SimpleButton btn_trocar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Processar", null);
            btn_trocar.Click += delegate (object a, EventArgs b)
            {
                try
                {
                    ClienteSimpleEntity current = clienteLookup.GetCurrent() as ClienteSimpleEntity;
                    if (current == null)
                    {
                        GUI.ErrorMessage("Selecione o novo cliente.");
                        return;
                    }
                    // The new customer must differ from the contract's current participant. Note
                    // that the selected id is sent as cliente_atual.
                    if (current.id == GetCurrent().participante)
                    {
                        GUI.ErrorMessage("Selecione um cliente diferente do cliente atual.");
                        return;
                    }
                    // A reason is mandatory. Whitespace-only text counts as empty.
                    String observacao = (me_observacao.Text ?? String.Empty).Trim();
                    if (observacao.Length == 0)
                    {
                        GUI.ErrorMessage("A observação da troca deve ser informada.");
                        return;
                    }
                    ContratoTrocaClienteAPI parametros = new ContratoTrocaClienteAPI();
                    parametros.contrato = GetCurrent().contrato;
                    parametros.cliente_atual = current.id;
                    parametros.observacao = observacao;
                    APIResultSet result;
                    // The API controller is disposed as soon as ExecuteAPI returns. Only the
                    // result is kept.
                    using (APIController controller = new APIController() as APIController)
                    {
                        result = controller.ExecuteAPI(parametros);
                    }
                    // Any result code other than "OK" is raised as an exception. The catch below
                    // shows it and keeps the dialog open for another try.
                    if (result.Codigo != "OK")
                    {
                        throw new Exception(result.Mensagem);
                    }
                    // A full refresh reloads the contract and its details, including the customer
                    // history tab. If no manager is available, only the current record is
                    // re-notified.
                    var manager = ActionManager as YodaViewEditManagerAction<ContratoEntity>;
                    if (manager != null)
                    {
                        manager.EventRefresh(null, null);
                    }
                    else
                    {
                        this.NotifyCurrent();
                    }
                    // The server's message is shown before the dialog closes, both on the success
                    // path above and when the refresh falls back to NotifyCurrent.
                    GUI.InfoMessage(result.Mensagem);
                    frm.Close();
                }
                catch (Exception ex)
                {
                    GUI.ErrorMessage(ex.Message);
                }
            };

            TableLayoutControlDesigner layout = new TableLayoutControlDesigner(4, true);
            layout.GetRow()
                .NewItem(btn_trocar, 9, 4, 1, true).SetItemText("").BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(le_cliente, 1, 4, 1, true).SetItemText("Cliente").BackToRow()
                .NewItem(te_cliente, 5, 8, 1, true).BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(me_observacao, 1, 12, 4, true).SetItemText("Motivo").BackToRow()
                .BackToLayoutControl()
            .Build();

            frm.Width = 600;
            frm.Height = 300;
            frm.StartPosition = FormStartPosition.CenterScreen;

            // Pressing Enter in the dialog triggers Processar through AcceptButton.
            frm.AcceptButton = btn_trocar;
            frm.Controls.Add(layout.Layout);
            // The call blocks until the dialog is closed, either by a successful change or by the
            // user.
            frm.ShowDialog();
        }

        /// <summary>
        /// Opens a small modal dialog that sends the new external code through an API. Only after
        /// the API answers "OK" does it copy the value back to the screen.
        /// </summary>
        public void ExibeNumeroExterno(Object Sender, EventArgs e)
        {
            Form frm = new Form();
            frm.Text = "Informar código externo";
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.MinimizeBox = false;
            frm.MaximizeBox = false;

            // This local editor shadows the field of the same name. Inside the handler, "this."
            // marks the screen's field and the bare name marks the dialog's editor.
            TextEdit te_numero_externo = LayoutControlComponentDesigner.TextEdit().Create(true);
            // The dialog's editor accepts at most 500 characters.
            te_numero_externo.Properties.MaxLength = 500;
            te_numero_externo.Width = 320;

            SimpleButton btn_salvar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Salvar");
            SimpleButton btn_cancelar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar");
            btn_salvar.Click += delegate (object a, EventArgs b)
            {
                try
                {
                    ContratoNumeroExternoAlterarAPI parametros = new ContratoNumeroExternoAlterarAPI();
                    // The text is sent exactly as typed, with no trimming and no empty check, so
                    // an empty box sends an empty code.
                    parametros.numero_externo = te_numero_externo.Text;
                    parametros.contrato = GetCurrent().contrato;
                    APIResultSet result;
                    using (APIController controller = new APIController() as APIController)
                    {
                        result = controller.ExecuteAPI(parametros);
                    }
                    // A result code other than "OK" is raised as an exception, and the catch shows
                    // its message while the dialog stays open.
                    if (result.Codigo != "OK")
                    {
                        throw new Exception(result.Mensagem);
                    }
                    // The new value is copied into both the screen field and the current entity
                    // only after the API succeeds, so the form never shows an unsaved code.
                    this.te_numero_externo.UpdateUI(() =>
                    {
                        this.te_numero_externo.Text = te_numero_externo.Text;
                        GetCurrent().numero_externo = te_numero_externo.Text;
                        this.te_numero_externo.Refresh();
                    });
                    frm.Close();
                }
                catch (Exception ex)
                {
                    GUI.ErrorMessage(ex.Message);
                }
            };
            // Cancel only closes the dialog. Nothing is sent, and the screen field is left as it
            // was.
            btn_cancelar.Click += delegate (object a, EventArgs b)
            {
                frm.Close();
            };

            TableLayoutControlDesigner layout = new TableLayoutControlDesigner(2, true);

            layout.GetRow()
                .NewItem(te_numero_externo, 1, 12, 1, true).SetItemText("Código externo").BackToRow()
                .BackToLayoutControl()


                .GetRow()
                .NewItem(btn_cancelar, 1, 3, 1, true).SetItemText("").BackToRow()
                .NewItem(btn_salvar, 4, 3, 5, true).SetItemText("").BackToRow()
                .BackToLayoutControl()

                .Build();

            frm.Width = 700;
            frm.Height = 200;
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Controls.Add(layout.Layout);
            // The editor is filled from the current contract on Load, so the dialog always opens
            // showing the stored code.
            frm.Load += delegate (object a, EventArgs b)
            {
                te_numero_externo.Text = GetCurrent().numero_externo;
                te_numero_externo.Focus();
            };
            frm.ShowDialog();
        }
        /// <summary>
        /// Opens a dialog to view and save the number of exemption days for sending and for return
        /// on the current contract. Load reads any existing row, and Salvar writes through the
        /// controller.
        /// </summary>
        public void ExibeIsencao(Object Sender, EventArgs e)
        {
            Form frm = new Form();
            frm.Text = "Dias de isenção de cobrança";
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.MaximizeBox = false;
            frm.MinimizeBox = false;

            SpinEdit te_isencao_envio = LayoutControlComponentDesigner.SpinEdit().Create();
            SpinEdit te_isencao_retorno = LayoutControlComponentDesigner.SpinEdit().Create();
            // The RegEx mask allows digits only, so negative or fractional day counts cannot be
            // typed.
            te_isencao_envio.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // For example, "12" is accepted, while "-1" and "1.5" cannot be typed.
            te_isencao_envio.Properties.EditMask = "\\d*";
            te_isencao_retorno.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            te_isencao_retorno.Properties.EditMask = "\\d*";
            
            SimpleButton btn_salvar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Salvar");
            SimpleButton btn_cancelar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Cancelar");
            btn_salvar.Click += delegate (object a, EventArgs b)
            {
                try
                {
                    DiasIsencaoCobrancaEntity entity = new DiasIsencaoCobrancaEntity();
                    entity.contrato_id = GetCurrent().contrato;
                    // The spin values are decimals truncated to int.
                    entity.dias_envio = (int) te_isencao_envio.Value;
                    entity.dias_retorno = (int) te_isencao_retorno.Value;
                    // The dialog stays open after saving and shows no confirmation. Only Cancel
                    // closes it.
                    Controller.GravaDiasIsencao(entity);
                    
                }
                catch (Exception ex)
                {
                    // Errors from saving are shown, and the dialog stays open either way.
                    GUI.ErrorMessage(ex.Message);
                }
            };

            btn_cancelar.Click += delegate (object a, EventArgs b)
            {
                frm.Close();
            };

            TableLayoutControlDesigner layout = new TableLayoutControlDesigner(3, true);

            layout.GetRow()
                .NewItem(te_isencao_envio, 1, 8, 1, true).SetItemText("Isenção de envio").BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_isencao_retorno, 1, 8, 1, true).SetItemText("Isenção de retorno").BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(btn_salvar, 1, 6, 1, true).SetItemText("").BackToRow()
                .NewItem(btn_cancelar, 7, 6, 1, true).SetItemText("").BackToRow()
                .BackToLayoutControl()

                .Build();

            frm.Width = 250;
            frm.Height = 220;
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Controls.Add(layout.Layout);
            frm.Load += delegate (object a, EventArgs b)
            {
                // The contract id is read once into a local, so the repository predicate compares
                // against a fixed Guid.
                Guid contratoAtual = GetCurrent().contrato;
                var repo = new YodaRepository<DiasIsencaoCobrancaEntity>(false);
                // When no exemption row exists for the contract, both fields keep their default
                // values.
                var entity = repo.RetriveOne(x => x.contrato_id == contratoAtual);
                if (entity != null)
                {
                    // The stored day counts fill both editors. When no row exists, this block is
                    // skipped.
                    te_isencao_envio.Value = entity.dias_envio;
                    te_isencao_retorno.Value = entity.dias_retorno;
                }
                te_isencao_envio.Focus();
            };
            frm.ShowDialog();
        }

        /// <summary>
        /// Each constraint or parameter below reads its value through a YodaViewGetCurrentValue
        /// lambda. The filter therefore follows whichever contract is current when a detail
        /// refreshes, not the one current at registration.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            ItemContratoEntity entityItemContrato = new ItemContratoEntity();
            // The final argument differs between details: true for item, service-order,
            // suspension, assembly and provider-change details, false for the rest. Both forms
            // filter on the current contract id, read lazily through GetCurrent on each refresh.
            ItemContratoViewDetail.
                PushConstraint(nameof(entityItemContrato.contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), true);

            // Uses the literal name "contrato" where the recurring detail uses nameof. Both name
            // the same column, and both pass true as the final argument.
            ItemContratoNaoRecorrenteViewBrowserEditDetail.
                PushConstraint("contrato", (new YodaViewGetCurrentValue(() => GetCurrent().contrato)), true);
            

            FaturaLocacaoEntity entityFaturaLocacao = new FaturaLocacaoEntity();
            // Invoice and customer-history details take the contract id as a quoted string
            // parameter instead of a constraint.
            FaturaLocacaoViewDetail.
                PushParameter("param_contrato", new YodaViewGetCurrentValue(() => GetCurrent().contrato.ToQuotedStr()));

            OrdemServicoEntity entityOS = new OrdemServicoEntity();
            OrdemServicoViewDetail.
                PushConstraint(nameof(entityOS.contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), true);

            OcorrenciaContratoViewEntity entityOCorrecia = new OcorrenciaContratoViewEntity();
            OcorrenciaContratoViewDetail.
                PushConstraint(nameof(entityOCorrecia.contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), true);

            ContratoProdutoEntity entityProduto = new ContratoProdutoEntity();
            ContratoProdutoViewDetail.
                PushConstraint(nameof(entityProduto.contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false);

            DocumentoRetornoEntity entityDocRetorno = new DocumentoRetornoEntity();
            DocumentoRetornoViewDetail.
                PushConstraint(nameof(entityDocRetorno.contrato_id), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false);

            NegocioEntity entityaditivo = new NegocioEntity();
            // The Aditivos detail lists business records linked to this contract whose aditivo
            // flag is true.
            AditivoViewDetail.
                PushConstraint(nameof(entityaditivo.id_contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false)
                .PushCondition(new YodaExpConditionEquals<NegocioEntity>(nameof(entityaditivo.aditivo), "true"));

            AnexoContratoEntity entityAnexoContrato = new AnexoContratoEntity();
            // Attachments are matched on id_modulodoanexo equal to the contract id.
            AnexoViewDetail.
                PushConstraint(nameof(entityAnexoContrato.id_modulodoanexo), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false);

            DocumentoEnvioEntity entityDocEnvio = new DocumentoEnvioEntity();
            DocEnvioViewDetail.
                PushConstraint(nameof(entityDocEnvio.contrato_id), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false);

            ContratoProdutoControleEntity entityControle = new ContratoProdutoControleEntity();
            ControleViewDetail.
                PushConstraint(nameof(entityControle.contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false);

            EmailContratoEntity entityEmailContratoEntity = new EmailContratoEntity();
            EmailsViewDetail.
                PushConstraint(nameof(entityEmailContratoEntity.contrato), new YodaViewGetCurrentValue(() => GetCurrent().contrato), false);

            HistoricoTrocaClienteViewDetail.
                PushParameter("param_contrato", new YodaViewGetCurrentValue(() => GetCurrent().contrato.ToQuotedStr()));

            PedidoItemMontagemEntity itemmontagem = new PedidoItemMontagemEntity();
            // Assembly items are keyed by the order id, not the contract id.
            ItemMontagemViewDetail.
                PushConstraint(nameof(itemmontagem.documento), new YodaViewGetCurrentValue(() => GetCurrent().pedido_id), true);

            TrocaPrestadorEntity entityTrocaPrestador = new TrocaPrestadorEntity();
            TrocaPrestadorViewDetail.
                PushConstraint(nameof(entityTrocaPrestador.contratoanterior), new YodaViewGetCurrentValue(() => GetCurrent().contrato), true);


        }

        /// <summary>
        /// The screen title that replaces the placeholder caption passed to the base constructor.
        /// </summary>
        public override string GetCaption()
        {
            return "Contratos";
        }

        /// <summary>
        /// A per-instance flag that ExibeControles sets the first time it adds "Trocar Prestador".
        /// It is never reset, so the item is added at most once per screen.
        /// </summary>
        private bool MenuGerado = false;

        /// <summary>
        /// Worked case: with UtilizaGeracaoPreFatura set to true the caption reads "Gerar
        /// Pré-fatura/RPS/DPS Item de Montagem". With false it reads "Gerar Fatura/RPS/DPS Item de
        /// Montagem".
        /// </summary>
        private string CaptionBtnGerarFaturaItemMontagem()
        {
            // The caption is read from configuration once, when the menu is built. A change to the
            // setting only shows after the screen is recreated.
            return new ConfiguracoesController().getConfigurationBool(LocacoesConfig.UtilizaGeracaoPreFatura)
                ? "Gerar Pré-fatura/RPS/DPS Item de Montagem"
                : "Gerar Fatura/RPS/DPS Item de Montagem"
            ;
        }
    }
}
