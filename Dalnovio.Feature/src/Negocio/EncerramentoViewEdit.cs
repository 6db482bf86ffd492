/*
 * Drives the edit screen for closing a deal (NegocioEntity): it builds the form and a "Resumo"
 * grid of generated documents, binds fields and lookups, and sends insert, update, delete and
 * processing requests to EncerramentoController. Each time the current record changes,
 * OnChangedCurrent reloads it, reads its funnel state and sets the process button's caption and
 * enabled flag. It then refreshes the summary grid, which sets the shared processado flag, and
 * finally calls EnableButtons, which reads that flag to lock editing. Clicking the "Ações" cell of
 * a grid row launches an external executable, opens a PDF or shows a service order.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System;
using Dalnovio.Framework.TableLayoutControl;
using System.Linq;
using DevExpress.XtraTab;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Diagnostics;
using System.Drawing;
using Dalnovio.API;
using Dalnovio.Feature.NotaEletronica;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Followup;
using DevExpress.XtraGrid.Views.Base;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Common.Utils;
namespace Dalnovio.Feature.Negocio
{
    public class EncerramentoViewEdit : YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Used for the base framework (via GetController) and for processing, un-processing,
        /// address confirmation and the reload after insert.
        /// </summary>
        private EncerramentoController Controller { get; set; }
        private OrdemServicoController ControllerOS { get; set; }
        /// <summary>
        /// True when the summary grid holds more than one row. It is written only by
        /// Refresh_Resumo_PosProcessamento and read by EnableButtons, so the refresh must run
        /// before EnableButtons for the locks to match the grid.
        /// </summary>
        private Boolean processado { get; set; }

        #region YodaControlPessoaFisica
        private EstabelecimentoViewLookup EstabelecimentoLookup { get; set; }
        private AreaNegocioViewLookup AreaNegocioLookup { get; set; }
        private AreaNegocioEstadoViewLookup AreaNegocioEstadoLookup { get; set; }
        private ClienteViewLookup ClienteLookup { get; set; }
        private PessoaFisicaViewLookup PacienteLookup { get; set; }
        #endregion

        #region YodaControlDefinitions
        private SearchLookUpEdit le_estabelecimento { get; set; }
        private TextEdit te_estabelecimento { get; set; }
        private SearchLookUpEdit le_areanegocio { get; set; }
        private TextEdit te_areanegocio { get; set; }
        private SearchLookUpEdit le_areanegocioestado { get; set; }
        private SearchLookUpEdit le_cliente { get; set; }
        private TextEdit te_cliente { get; set; }
        private SearchLookUpEdit le_paciente { get; set; }
        private TextEdit te_paciente { get; set; }
        private TextEdit te_numero { get; set; }
        private DateEdit de_inicio { get; set; }
        private DateEdit de_conclusao { get; set; }
        private XtraTabControl tc_detalhe { get; set; }
        private TextEdit te_mensagem_de_alerta { get; set; }
        private SimpleButton btn_processar { get; set; }
        private CheckEdit ck_os_virtual { get; set; }
        private SimpleButton btn_confirmar_todos_enderecos { get; set; }
        #endregion

        #region YodaControlDefinitions - Geral_resumo
        private XtraTabPage tp_geral_resumo_pos { get; set; }
        private TableLayoutControlDesigner LayoutGeralResumo_Pos { get; set; }
        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }
        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn documentogerado { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn numero { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn situacao { get; set; }
        private DevExpress.XtraGrid.Columns.GridColumn acoes { get; set; }
        #endregion

        #region Order Parameters
        private ComboBoxEdit cb_periodo { get; set; }
        private DateEdit de_datadeentrega { get; set; }
        #endregion

        #region YodaControlDefinitions - Details
        private XtraTabPage tp_detalhe_item { get; set; }

        private FollowupViewBrowserEditDetail FollowupViewDetail { get; set; }
        private PropostaAtivoViewBrowserEditDetail ItemViewDetail { get; set; }
        #endregion

        private void EventAreaNegocioOnChanged(AreaNegocioEntity a_entity)
        {
            EnableButtons(a_entity);
        }

        private void EventClienteOnChanged(Participante.ClienteEntity a_entity)
        {
        }

        /// <summary>
        /// The button caption selects the action, so it must match the exact strings set in
        /// OnChangedCurrent. "Gerar Documento" calls Process and any other caption calls
        /// DesProcess. In both cases the record is then reloaded and pushed through
        /// OnChangedCurrent, which resets the caption and refreshes the summary grid.
        /// </summary>
        private void EventProcessarOnClick(Object Sender, EventArgs e)
        {
            if (this.btn_processar.Text == "Gerar Documento")
            {
                API.APIResultSet lResult = Controller.Process(GetCurrent());
                if (lResult.HasError())
                {
                    Common.Utils.GUI.ErrorMessage(lResult.Mensagem);
                }
                else
                {
                    Common.Utils.GUI.InfoMessage("Documentos Gerados!");
                }
            }
            else
            {
                API.APIResultSet lResult = Controller.DesProcess(GetCurrent());

                if (lResult.HasError())
                {
                    Common.Utils.GUI.ErrorMessage(lResult.Mensagem);
                }
                else
                {
                    Common.Utils.GUI.InfoMessage("Desprocessado com sucesso!");
                }
            }

            // Runs whether the call succeeded or failed, so the screen always shows the stored
            // state after the attempt.
            NegocioEntity lDevolucao = Controller.RetriveByID(GetCurrent());
            OnChangedCurrent(lDevolucao);

        }

        /// <summary>
        /// When the entity has a key, it is replaced by a fresh copy from NegocioController before
        /// the base class binds it. The funnel state is then looked up by matching
        /// negociooperacaoestado to the entity's estadofunil. The btn_processar null check skips
        /// all button and grid work when this runs before CreateComponents has built the controls.
        /// </summary>
        public override void OnChangedCurrent(NegocioEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                a_entity = new NegocioController().RetriveByID(a_entity);
            }

            base.OnChangedCurrent(a_entity);

            a_entity.AreaNegocioEstado = new AreaNegocioEstadoController().RetriveOne(x => x.negociooperacaoestado == a_entity.estadofunil);

            if (btn_processar != null)
            {
                // Fechamento shows "Desprocessar", enabled; Cancelamento shows "Gerar Documento",
                // disabled; Sequencia, any other state and a missing state show "Gerar Documento",
                // enabled. Refresh_Resumo_PosProcessamento may still override Enabled.
                if (a_entity.AreaNegocioEstado != null)
                {
                    TipoEstadoNegocio ltipo = a_entity.AreaNegocioEstado.tipo;
                    switch (ltipo)
                    {
                        case TipoEstadoNegocio.Fechamento:
                            this.btn_processar.Text = "Desprocessar";
                            this.btn_processar.Enabled = true;
                            break;
                        case TipoEstadoNegocio.Sequencia:
                            this.btn_processar.Text = "Gerar Documento";
                            this.btn_processar.Enabled = true;
                            break;
                        case TipoEstadoNegocio.Cancelamento:
                            this.btn_processar.Text = "Gerar Documento";
                            this.btn_processar.Enabled = false;
                            break;
                        default:
                            this.btn_processar.Text = "Gerar Documento";
                            this.btn_processar.Enabled = true;
                            break;
                    }
                }
                else
                {
                    this.btn_processar.Text = "Gerar Documento";
                    this.btn_processar.Enabled = true;
                }

                // The order matters: the refresh sets processado, and EnableButtons reads it right
                // after.
                Refresh_Resumo_PosProcessamento(a_entity);
                EnableButtons(a_entity.AreaNegocio);
            }
        }
        /// <summary>
        /// The patient flag is true only when the UtilizaPaciente setting (default "False") parses
        /// as true and the given business area is non-null with utilizapaciente set. Its negation
        /// goes to ShowHideControl for both patient editors. Boolean.Parse throws on a stored value
        /// other than a true/false string. When processado is true, the item detail buttons, save,
        /// remove, the OS-without-trip checkbox and the address confirmation button are all
        /// disabled.
        /// </summary>
        private void EnableButtons(AreaNegocioEntity a_entity)
        {
            Boolean utlizaPaciente = Boolean.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes));
            if (utlizaPaciente) {
                utlizaPaciente = a_entity != null && a_entity.utilizapaciente;
            }
            this.LayoutViewEdit.ShowHideControl(te_paciente, !utlizaPaciente);
            this.LayoutViewEdit.ShowHideControl(le_paciente, !utlizaPaciente);
            this.ItemViewDetail.enablebuttons = !processado;
            this.ItemViewDetail.EnableButtons(!processado);
            this.LayoutView.sb_save.Enabled = !processado;
            this.LayoutView.sb_remove.Enabled = !processado;
            this.ck_os_virtual.Enabled = !processado;
            this.btn_confirmar_todos_enderecos.Enabled = !processado;
        }
        /// <summary>
        /// Field initializers run before the constructor body, so conf is ready when the
        /// constructor reads the label.
        /// </summary>
        private Framework.CoreApplication.ConfigLabelController conf = new Framework.CoreApplication.ConfigLabelController();

        /// <summary>
        /// The fallback caption. It is replaced by the configured "retorno_encerramento" label when
        /// that label is not empty, and is used for the screen caption and the "Previsão de ..."
        /// date label.
        /// </summary>
        private String labelEncerramentoRetorno = "Encerramento";

        public EncerramentoViewEdit()
            : base("No caption defined.")
        {
            String lvalue = conf.RetornaValorLabel("retorno_encerramento");
            if (lvalue != "")
                labelEncerramentoRetorno = lvalue;

            this.Controller = new EncerramentoController();
            this.ControllerOS = new OrdemServicoController();
            this.FollowupViewDetail = new FollowupViewBrowserEditDetail();
            this.ItemViewDetail = new PropostaAtivoViewBrowserEditDetail();
        }

        public override YodaController<NegocioEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// Creates every editor, the tab control with its "Resumo" and "Itens a Cancelar" tabs, and
        /// the summary grid with its click handler. Controls stay null until this runs, which is
        /// why OnChangedCurrent and the refresh check for null.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create();
            this.le_areanegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_areanegocio = LayoutControlComponentDesigner.TextEdit().Create();
            this.le_areanegocioestado = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.te_cliente = LayoutControlComponentDesigner.TextEdit().Create();
            this.le_paciente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            this.le_paciente.Enabled = false;
            this.te_paciente = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_numero = LayoutControlComponentDesigner.TextEdit().Create();
            // An unsaved record shows "<Automático>" in the number field. The real number is
            // copied in by the AfterInsert request in RegisterRequestsActions.
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_numero, "<Automático>");
            this.de_inicio = LayoutControlComponentDesigner.DateEdit().Create();
            this.de_conclusao = LayoutControlComponentDesigner.DateEdit().Create();
          
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            this.te_mensagem_de_alerta = LayoutControlComponentDesigner.TextEdit().Create();


            this.le_areanegocioestado.Enabled = false;
            this.btn_processar = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            // Temporary caption. OnChangedCurrent replaces it with "Gerar Documento" or
            // "Desprocessar", the two strings the click handler and the refresh compare against.
            this.btn_processar.Text = "Gerar";
            btn_processar.Click += new EventHandler(EventProcessarOnClick);
            this.ck_os_virtual = LayoutControlComponentDesigner.CheckEdit().Create("");
            btn_confirmar_todos_enderecos = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            btn_confirmar_todos_enderecos.Text = "Confirmar endereços de ativos";
            btn_confirmar_todos_enderecos.Click += new EventHandler(EventConfirmarEnderecos);


            #region YodaControlCreation - Geral_resumo_pos
            this.tp_geral_resumo_pos = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Resumo");
            this.grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Documentos Gerados");
            this.view_resumo = LayoutControlComponentDesigner.GridView().Create(this.grid_resumo);

            this.documentogerado = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Documentos Gerados", "documentogerado");
            this.documentogerado.Visible = true;

            this.numero = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Número", "numero");
            this.numero.Visible = true;

            this.situacao = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Situação", "situacao");
            this.situacao.Visible = true;

            this.acoes = LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo, "Ações", "acoes");
            this.acoes.Visible = true;
            
            // Row and selection back colors are turned off so that the per-column cell colors set
            // below stay visible on every row, including the focused one.
            this.view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.FocusedRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.SelectedRow.Options.UseBackColor = false;
            this.view_resumo.Appearance.HideSelectionRow.Options.UseBackColor = false;
            this.view_resumo.OptionsSelection.EnableAppearanceFocusedRow = false;

            //FUNCIONALIDADE: BOTÕES
            this.view_resumo.Columns["documentogerado"].AppearanceCell.Options.UseForeColor = true;
            this.view_resumo.Columns["documentogerado"].AppearanceCell.ForeColor = Color.White;
            this.view_resumo.Columns["documentogerado"].AppearanceCell.Font = new Font("Arial", 10, FontStyle.Bold);
            this.view_resumo.Columns["documentogerado"].AppearanceCell.BackColor = Color.FromArgb(66, 139, 202);

            this.view_resumo.Columns["acoes"].AppearanceCell.Options.UseForeColor = true;
            this.view_resumo.Columns["acoes"].AppearanceCell.ForeColor = Color.FromArgb(66, 139, 202);
            this.view_resumo.Columns["acoes"].AppearanceCell.Font = new Font("Arial", 10, FontStyle.Underline); 

            // Handles only clicks in the column captioned "Ações", and only on rows whose registro
            // has a value; other clicks return at once. The row type picks the action: fiscal
            // documents run the external executable, and service orders open through
            // ControllerOS.VisualizarOS.
            this.view_resumo.RowCellClick += (Sender, e) =>
            {
                if (e.Column.Caption != "Ações") { return; }

                Guid id = Guid.Empty;

                ResumoPedidoEntity dataRow = (ResumoPedidoEntity)view_resumo.GetRow(e.RowHandle);

                if (dataRow.registro.HasValue)
                {
                    id = dataRow.registro.Value;
                }
                else
                {
                    return;
                }

                string path;
                ConfiguracoesController ConfController = new ConfiguracoesController();
                string path_DANFE = ConfController.RetornaPathInstalacao() + "Arquivos\\DANFEs\\";
                string path_boleto = ConfController.RetornaPathInstalacao() + "Arquivos\\Boletos\\";
                string path_os = ConfController.RetornaPathInstalacao() + "Arquivos\\OrdemServico\\";

                // The command-line suffix is a space, the session user's code, a space and the
                // connection password. Executar_linhadecomando puts the document id in front and
                // each action adds a keyword, giving "<id> <user> <password> EMITIR" or "...
                // DANFE".
                string parametros = " " + Common.Utils.SimpleSingleton<Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo + " " + Common.Utils.SimpleSingleton<Common.Database.DataBaseConnSingleton>.GetInstance().GetConn().Password;
                string question;

                switch (dataRow.tipo)
                {
                    case TipoLinhaResumo.DocumentoFiscal:

                        path = ConfController.RetornaPathInstalacao() + "nsjEstoque.exe";

                        // Emission is offered when the cell reads "Emitir" or the row's situação
                        // is "Rejeitado". Before launching, the NFe must exist and its
                        // dataentradasaida must not be earlier than today. For example, a date of
                        // yesterday shows an error and stops at break without asking the user.
                        if ((string)e.CellValue == "Emitir" || (dataRow.situacao == "Rejeitado"))
                        {
                            NotaEletronicaEntity dr;

                            using (NotaEletronicaController nte = new NotaEletronicaController())
                            {
                                dr = nte.RetriveOne(x => x.id == id);
                            }

                            if (dr != null)
                            {
                                if (dr.dataentradasaida < DateTime.Today)
                                {
                                    GUI.ErrorMessage("Não é possível emitir com data 'Entrada / Saída' menor que a data atual. Altere o valor no sistema Estoque SQL");
                                    break;
                                }
                            }
                            else
                            {
                                GUI.ErrorMessage("'Id' da NFe não foi encontrado. Entre em contato com o suporte");
                                break;
                            }

                            parametros += " EMITIR";
                            question = "Emitir a NFe";

                            // Stops when the user declines the confirmation. Acceptance does not
                            // mean the executable succeeded, so success is checked afterwards
                            // through the emission log.
                            if (!Executar_linhadecomando(path, id, parametros, question)) { break; }

                            Log_NotaEletronicaEntity log;
                            using (Log_NotaEletronicaController log_Controller = new Log_NotaEletronicaController())
                            {
                                // Takes the first log entry for this document after ordering by
                                // data with the third argument set to true. Only an entry whose
                                // acao is "Emissão" shows its message and refreshes the grid. A
                                // missing log or any other action ends silently because of the
                                // null-conditional check.
                                log = log_Controller.RetriveAll(x => x.id_docfis == id, y => y.data, true).FirstOrDefault();
                            }
                            if (log?.acao == "Emissão")
                            {
                                grid_resumo.UpdateUI(() => { Dalnovio.Common.Utils.GUI.InfoMessage(log.mensagem); });
                                Refresh_Resumo_PosProcessamento(GetCurrent());
                            }
                        }
                        else if ((string)e.CellValue == "Visualizar DANFE")
                        {
                            question = "Visualizar a DANFE";
                            parametros += " DANFE";

                            if (!Executar_linhadecomando(path, id, parametros, question)) { break; }

                            // After the executable has run with the DANFE keyword, opens the fixed
                            // file pdf.pdf from the Arquivos\DANFEs folder under the install path.
                            // Any failure to open it is caught and shown as a file-not-found
                            // message.
                            try { System.Diagnostics.Process.Start(path_DANFE + "pdf.pdf"); }
                            catch { GUI.ErrorMessage("Não foi possível localizar o arquivo especificado!"); };
                        }
                        break;

                    case TipoLinhaResumo.OrdemDeServiço:

                        // Only the key is set so that RetriveByID can load the full service order,
                        // which is then passed to VisualizarOS.
                        var entity = new OrdemServicoEntity();
                        entity.ordemservico = id;
                        entity = ControllerOS.RetriveByID(entity);
                        ControllerOS.VisualizarOS(entity);

                        break;
                }

            };

            #endregion

            this.de_datadeentrega = LayoutControlComponentDesigner.DateEdit().Create();
            this.cb_periodo = LayoutControlComponentDesigner.ComboBox().Create<Periodo>(false);

            #region YodaControlCreation - Detalhes
            this.tp_detalhe_item = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens a Cancelar");
            #endregion
        }


        /// <summary>
        /// Confirms the addresses of all assets for the current record's Proposta.propostaopcao and
        /// reports the result in a message box.
        /// </summary>
        private void EventConfirmarEnderecos(object sender, EventArgs e)
        {
            API.APIResultSet lResulSet = Controller.ConfirmAllAddress(GetCurrent().Proposta.propostaopcao);
            if (lResulSet.HasError())
            {
                Common.Utils.GUI.ErrorMessage(lResulSet.Mensagem);
            }
            else
            {
                Common.Utils.GUI.InfoMessage("Endereços de ativos confirmados!");
            }
        }

        /// <summary>
        /// Links the item detail browser to the "Itens a Cancelar" tab page created in
        /// CreateComponents.
        /// </summary>
        public override void RegisterDetails(NegocioEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            base.RegisterDetail(tp_detalhe_item, ItemViewDetail);
        }

        /// <summary>
        /// Asks "Gostaria de &lt;question&gt; ?" and does nothing else if the user declines. On
        /// acceptance it shows the loading indicator, starts the executable with the id and
        /// parameters, waits up to 12000 ms (12 seconds), kills the process if it is still running,
        /// and hides the indicator. It returns the user's answer, not the process result.
        /// </summary>
        private Boolean Executar_linhadecomando(string path, Guid id, string parametros, string question)
        {
            Boolean true_execucao = GUI.QuestionMessage("Gostaria de " + question + " ?");

            if (true_execucao)
            {
                CurrentRecordManager.ShowLoading(true);


                Process ps = Process.Start(path, id.ToString() + parametros);

                if (!ps.WaitForExit(12000))
                {
                    if (!ps.HasExited)
                    {
                        ps.Kill();
                    }
                }

                CurrentRecordManager.ShowLoading(false);
            }

            return true_execucao;
        }

        /// <summary>
        /// Works only when the grid exists and the "Resumo" tab is visible. It loads summary rows
        /// whose negocio equals the record's documento and whose type is service order, trip,
        /// fiscal document or dispatch order, sorted ascending by the type's int value. The grid
        /// data source is cleared before it is reassigned, so the grid rebinds to the new list.
        /// </summary>
        private void Refresh_Resumo_PosProcessamento(NegocioEntity a_entity)
        {
            if (grid_resumo != null && this.tp_geral_resumo_pos.PageVisible)
            {
                var controller = new YodaRepository<ResumoPedidoEntity>();
                List<ResumoPedidoEntity> resumoPedido = controller.RetriveAll(x => x.negocio == a_entity.documento
                                                                       && (x.tipo == TipoLinhaResumo.OrdemDeServiço
                                                                        || x.tipo == TipoLinhaResumo.Viagem
                                                                        || x.tipo == TipoLinhaResumo.DocumentoFiscal
                                                                        || x.tipo == TipoLinhaResumo.OrdemDeExpedicao
                                                                        )
                                           , a_desc: false, a_orderBy: x => (int)x.tipo
                                           );
                grid_resumo.UpdateUI(() =>
                {
                    grid_resumo.DataSource = null;
                    grid_resumo.DataSource = resumoPedido;
                    grid_resumo.Refresh();
                });

                if (btn_processar != null)
                {
                    // Examples with the caption in place: 3 rows with "Desprocessar" gives
                    // enabled; 3 rows with "Gerar Documento" gives disabled; 1 row with "Gerar
                    // Documento" gives enabled; 0 rows with "Desprocessar" gives disabled. A
                    // record with more than one row counts as processed.
                    processado = (resumoPedido.Count > 1);
                    this.btn_processar.Enabled = ((resumoPedido.Count > 1) && (btn_processar.Text != "Gerar Documento"))
                                              || ((resumoPedido.Count <= 1) && (btn_processar.Text == "Gerar Documento"));
                }
            }
        }

        /// <summary>
        /// The constraint lambdas read GetCurrent() each time they run, so detail queries follow
        /// the record shown at that moment. A record without a Proposta passes null as id_proposta.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            //Details:
            this.FollowupViewDetail.PushConstraint("proposta", () => this.GetCurrent().documento);

            this.ItemViewDetail.PushConstraint("id_proposta", () => this.GetCurrent().Proposta?.propostaopcao);
        }

        /// <summary>
        /// Lays out ten rows: the process button, establishment, business type with number,
        /// financial responsible, patient, alert message, forecast dates with period, the
        /// OS-without-trip checkbox, the address button and the detail tabs. The summary layout is
        /// attached to its tab only after this layout is built.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(10);

            this.LayoutViewEdit.GetRow()
                .NewItem(this.btn_processar, 9, 4)
                .BackToRow()
            .BackToLayoutControl()
            //Line
            .GetRow()
                .NewItem(this.le_estabelecimento, 1, 4).SetItemText("Estabelecimento")
                .BackToRow()
                .NewItem(this.te_estabelecimento, 5, 8)
                .BackToRow()
            .BackToLayoutControl()
            //Line
            .GetRow()
                .NewItem(this.le_areanegocio, 1, 4).SetItemText("Tipo de Negócio")
                .BackToRow()
                .NewItem(this.te_areanegocio, 5, 4)
                .BackToRow()
                .NewItem(this.te_numero, 9, 4).SetItemText("Número")
                .BackToRow()
            .BackToLayoutControl()
            //Line
            .GetRow()
                .NewItem(this.le_cliente, 1, 4).SetItemText("Responsável Financeiro")
                .BackToRow()
                .NewItem(this.te_cliente, 5, 8)
                .BackToRow()
            .BackToLayoutControl()
            //Line
            .GetRow()
                .NewItem(this.le_paciente, 1, 4).SetItemText("Paciente")
                .BackToRow()
                .NewItem(this.te_paciente, 5, 8)
                .BackToRow()
            .BackToLayoutControl()
            //Line
            .GetRow()
                .NewItem(this.te_mensagem_de_alerta, 1, 12).SetItemText("Mensagem de Alerta (Cliente)")
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(this.de_conclusao, 1, 4).SetItemText("Previsão de " + labelEncerramentoRetorno)
                .BackToRow()
                .NewItem(this.de_datadeentrega, 5, 4).SetItemText("Previsão de Retirada")
                .BackToRow()
                .NewItem(this.cb_periodo, 9, 4).SetItemText("Período")
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(this.ck_os_virtual, 1).SetItemText("OS sem viagem?")
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(this.btn_confirmar_todos_enderecos, 1, 4)
                .BackToRow()
            .BackToLayoutControl()
            //Line
            .GetRow()
                .NewItem(this.tc_detalhe, 1)
                .BackToRow()
            .BackToLayoutControl()
            .Build();

            GetLayoutGeralResumo_PosProcessamento();

            return LayoutViewEdit;

        }

        #region YodaLayoutBuilder - Geral_resumo
        /// <summary>
        /// Wraps the summary grid in a one-column layout and adds it to the "Resumo" tab page, so
        /// the grid appears only inside that tab.
        /// </summary>
        private void GetLayoutGeralResumo_PosProcessamento()
        {
            this.LayoutGeralResumo_Pos = new TableLayoutControlDesigner(1);
            this.LayoutGeralResumo_Pos.GetRow()
                .NewItem(this.grid_resumo)
                .BackToRow()
            .BackToLayoutControl()
            .Build();

            this.tp_geral_resumo_pos.Controls.Add(LayoutGeralResumo_Pos.Layout);
        }
        #endregion

        /// <summary>
        /// The lookup objects bound here are created in ConfigureLookups, so that method must run
        /// before Bind. The lookups bind to navigation properties, and the plain editors bind to
        /// scalar fields such as numero and os_virtual.
        /// </summary>
        public override void Bind(NegocioEntity a_entity)
        {
            base.Bind(a_entity);
            //Mapear controles para as propriedades da Entidade
            this.BindTo(this.te_numero, "numero");
            this.BindTo(this.de_inicio, "dataemissao");
            this.BindTo(this.de_conclusao, "datadonegocio");
            this.BindTo(this.EstabelecimentoLookup, "Estabelecimento");
            this.BindTo(this.AreaNegocioLookup, "AreaNegocio");
            this.BindTo(this.AreaNegocioEstadoLookup, "AreaNegocioEstado");
            this.BindTo(this.ClienteLookup, "Cliente");
            this.BindTo(this.PacienteLookup, "PessoaFisica");
            this.BindTo(this.de_datadeentrega, "datadeentrega_retirada");
            this.BindTo(this.cb_periodo, "periodoentrega_retirada");
            this.BindTo(this.ck_os_virtual, "os_virtual");
        }

        /// <summary>
        /// Registers one handler per auto-save phase: insert, after insert, update and delete. Each
        /// returns an APIResultSet from the controller or a local result.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            //Checks whether user wants to save or delete the associated record
            this.RegisterRequestEvent(a_sender => { return this.Controller.Insert(a_sender as NegocioEntity); }, YodaViewAutoSaveRule.Insert);

            // After an insert, the record is reloaded to copy the generated numero and the
            // Proposta into the current entity. The number field is refreshed through Invoke,
            // which runs ParserFrom on the thread that owns te_numero. If the reload finds
            // nothing, the handler returns code "ERRO".
            this.RegisterRequestEvent(a_sender =>
            {
                NegocioEntity entity = this.Controller.RetriveByID(GetCurrent());
                if (entity == null)
                    return new API.APIResultSet() { Codigo = "ERRO", Mensagem = "Registro não encontrado" };
                else
                {
                    this.GetCurrent().numero = entity.numero;
                    te_numero.Invoke(new MethodInvoker(delegate { this.ParserFrom(te_numero); }));
                    this.GetCurrent().Proposta = entity.Proposta;
                    return new API.APIResultSet() { Codigo = "OK" };
                }

            }, YodaViewAutoSaveRule.AfterInsert);

            this.RegisterRequestEvent(a_sender => { return this.Controller.Update(a_sender as NegocioEntity); }, YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent(a_sender => { return this.Controller.Delete(a_sender as NegocioEntity); }, YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Each lookup pairs a search editor with a text editor, except the funnel-state lookup,
        /// which has no text editor and whose editor was disabled in CreateComponents.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            //Crítica
            this.EstabelecimentoLookup = new EstabelecimentoViewLookup(this, this.le_estabelecimento, this.te_estabelecimento) {
            };
            this.AreaNegocioLookup = new AreaNegocioViewLookup(this, this.le_areanegocio, this.te_areanegocio) {
            };
            this.AreaNegocioEstadoLookup = new AreaNegocioEstadoViewLookup(this, this.le_areanegocioestado, null) { };
            this.ClienteLookup = new ClienteViewLookup(this, this.le_cliente, this.te_cliente) {
            };
            this.PacienteLookup = new PessoaFisicaViewLookup(this, this.le_paciente, this.te_paciente) {
            };
        }

        /// <summary>
        /// Except on delete, business type, establishment and client are required. Each predicate
        /// returns true, marking the field invalid, when its id is null or Guid.Empty.
        /// </summary>
        public override YodaValidator<NegocioEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var a = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                a.Push(this.le_areanegocio, x => x.id_operacao == null || x.id_operacao == Guid.Empty, "O Tipo de Negócio é obrigatório");
                a.Push(this.le_estabelecimento, x => x.id_estabelecimento == null || x.id_estabelecimento == Guid.Empty, "O Estabelecimento é obrigatório");
                a.Push(this.le_cliente, x => x.id_cliente == null || x.id_cliente == Guid.Empty, "O Cliente é obrigatório");
            }

            return a;
        }

        /// <summary>
        /// These lookups exist only after ConfigureLookups. A change of business area re-runs
        /// EnableButtons, so the patient editors' visibility follows the newly selected area.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            this.AreaNegocioLookup.RegisterEventOnChanged(EventAreaNegocioOnChanged);
            this.ClienteLookup.RegisterEventOnChanged(EventClienteOnChanged);
        }

        public override String GetCaption()
        {
            return labelEncerramentoRetorno;
        }
    }
}
