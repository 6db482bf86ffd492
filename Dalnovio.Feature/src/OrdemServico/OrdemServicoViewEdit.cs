/*
 * Drives the edit screen for one service order (OS). CreateComponents builds the DevExpress
 * editors, ConfigureLookups wraps them in lookups, GetLayout places them and Bind ties them to
 * entity properties. Each time an OS is loaded, OnChangedCurrent reads its category, deal and
 * business area, then recomputes which menu items, check boxes, buttons and tabs are shown or
 * enabled. Scanning a serial or a label into the two confirmation lookups assigns assets to the OS
 * items through API calls. The Resumo grid lists generated documents and starts an external
 * executable to emit or view them. The close button runs category checks before Controller.Close
 * and then reloads the OS.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.GestaoAvaria;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.NotaEletronica;
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Feature.OrdemExpedicao;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.AreaNegocio;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Each instance keeps one controller, two detail browsers and the nested address editor for
    /// its whole life. Flags such as t_itensCriados and AdicionouBotoesPaineis make one-time
    /// additions stick, even when a different OS is later loaded into the same instance.
    /// </summary>
    public class OrdemServicoViewEdit : YodaViewEdit<OrdemServicoEntity>
    {
        /// <summary>
        /// Assigned in the constructor and handed out by GetController. Every read, save, close,
        /// NFe generation, freight and reschedule call on this screen goes through this one
        /// instance.
        /// </summary>
        private OrdemServicoController Controller { get; set; }

        // Negócio de Serviço
        private NegocioService NegocioSrv { get => new NegocioService(); }

        private TableLayoutControlDesigner LayoutEtiqueta { get; set; }
        private TableLayoutControlDesigner LayoutEquipamento { get; set; }
        private List<VolumeEntity> list_volumes;
        /// <summary>
        /// Copied from the constructor argument. When false, CreateComponents creates the client,
        /// establishment, type and operation lookups read-only, and OnChangedCurrent keeps the
        /// client lookup disabled. It has to hold its value before CreateComponents runs, since
        /// that method reads it.
        /// </summary>
        private bool bycontrato { get; set; }
        /// <summary>
        /// Computed on every read by _fatura, which queries the configuration again. The word used
        /// in the freight messages therefore follows the pre-invoice setting as it is at that
        /// moment.
        /// </summary>
        private string fatura => _fatura();

        /// <summary>
        /// These lookups stay null until ConfigureLookups runs. Each pairs a search editor with an
        /// optional text box from CreateComponents, and Bind attaches them to the entity's
        /// navigation properties.
        /// </summary>
        private EstabelecimentoLeanViewLookup EstabelecimentoLookup { get; set; }
        private ClienteSimpleViewLookup ClienteLookup { get; set; }
        private PessoaFisicaViewLookup PacienteLookup { get; set; }
        private TipoOrdemServicoViewLookup TipoOrdemServicoLookup { get; set; }
        private OperacaoOrdemServicoViewLookup OperacaoOrdemServicoLookup { get; set; }
        private NegocioViewLookup NegocioLookup { get; set; }
        private OrdemServicoCategoriaViewLookup OrdemServicoCategoriaLookup { get; set; }

        // Configurações específicas para Pré-faturamento
        private Boolean UtilizaGeracaoPreFatura{ get; set; }

        /// <summary>
        /// Filled only by CarregarConfiguracoes. OnChangedCurrent decides patient visibility from
        /// its own fresh configuration read, not from this property.
        /// </summary>
        private Boolean UtilizaPaciente { get; set; }
        private bool PrimeiroCarregamento_CEP { get; set; }

        /// <summary>
        /// Loaded at most once by SetNegocioIfNull with only the numero column requested, so other
        /// deal fields on this entity are not filled in.
        /// </summary>
        private NegocioEntity Negocio { get; set; }
        /// <summary>
        /// Set in AfterSetCurrent for the entity just made current. AdicionarBotoesPaineis,
        /// OSdeRetiradaTransferenciaFiliais and RegisterDetails read this field, while
        /// OnChangedCurrent works with a local variable of the same name that hides it.
        /// </summary>
        private OrdemServicoCategoriaEntity Categoria { get; set; }
        private TipoOrdemServicoEntity TipoOS { get; set; }
        /// <summary>
        /// Stays false until OnChangedCurrent adds the popup menu items, then stays true for the
        /// rest of the instance. Loading another OS therefore never adds a second set, and the
        /// items reflect the first OS that built them.
        /// </summary>
        private bool t_itensCriados = false;
        

        #region Components
        private TextEdit te_codigo { get; set; }
        private DateEdit de_data { get; set; }
        private DateEdit de_datainiciocobranca { get; set; }
        private SearchLookUpEdit le_cliente { get; set; }
        private TextEdit te_cliente { get; set; }
        private SearchLookUpEdit le_paciente { get; set; }
        private TextEdit te_paciente { get; set; }
        private SearchLookUpEdit le_estabelecimento { get; set; }
        private TextEdit te_estabelecimento { get; set; }
        private SearchLookUpEdit le_tipoordemservico { get; set; }
        private MemoEdit me_observacoes { get; set; }
        private SearchLookUpEdit le_operacaoordemservico { get; set; }
        private TextEdit te_operacaoordemservico { get; set; }
        private SearchLookUpEdit le_negocio { get; set; }
        private SimpleButton btn_encerrar { get; set; }
        private SimpleButton btn_visualizar { get; set; }
        private SimpleButton btn_imprimiretiqueta { get; set; }
        private SearchLookUpEdit le_os_categoria { get; set; }
        private ComboBoxEdit cb_periodo { get; set; }
        private CalcEdit ce_frete { get; set; }
        /// <summary>
        /// Both grid lookups accept typed text as well as popup choices. AtualizaAtivo handles
        /// Enter and popup close for either one, and AtualizaRadio shows only one of them at a time
        /// in their shared layout cell.
        /// </summary>
        private GridLookUpEdit le_etiqueta { get; set; }
        private GridLookUpEdit le_equipamento { get; set; }
        private RadioGroup rd_etiqueta_equipamento { get; set; }
        private RadioGroupItem rdi_etiqueta { get; set; }
        private RadioGroupItem rdi_equipamento { get; set; }
        private CheckEdit ck_endereco_confirmado { get; set; }
        private CheckEdit ck_os_virtual { get; set; }
        private SimpleButton btn_reagendar { get; set; }
        private CheckEdit ck_troca_manutencao { get; set; }
        private CheckEdit ck_manutencao_gerar_avaria { get; set; }
        private CheckEdit ck_replicar_endereco_pedido { get; set; }
        #endregion Components

        // Controle de Robustez
        private bool AdicionouBotoesPaineis { get; set; }

        /// <summary>
        /// Nested address editor with its own components, layout, bindings and lookups. This view
        /// calls each of its setup steps in turn (CreateComponents, GetLayout, Bind,
        /// ConfigureLookups, RegisterDefaultEvents) and listens to its CEP box for freight pricing.
        /// </summary>
        private EnderecoViewEdit EnderecoViewLayout { get; set; }

        /// <summary>
        /// Builds every editor, button, tab and the summary grid, and wires their handlers.
        /// GetLayout, ConfigureLookups and Bind all read these controls, so none of them can do
        /// their work before this method has run.
        /// </summary>
        public override void CreateComponents()
        {
            // The base components are created first, before any of this view's own fields are
            // assigned.
            base.CreateComponents();

            // The code box is editable but starts empty with a placeholder. The real number is
            // copied from the server after insert by the AfterInsert request action and rebound
            // into this box.
            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(te_codigo, "<Automático>");
            de_data = LayoutControlComponentDesigner.DateEdit().Create();
            de_datainiciocobranca = LayoutControlComponentDesigner.DateEdit().Create();
            // readOnly is the inverse of bycontrato. With the default false this lookup is
            // read-only, and with true the user can pick the client. The same rule applies to the
            // establishment, type and operation lookups below.
            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: !bycontrato);
            te_cliente = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            // Patient editors are always created editable. OnChangedCurrent hides both of them
            // unless the global setting and the business area both use patients.
            le_paciente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: false);
            te_paciente = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: !bycontrato);
            te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            le_tipoordemservico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: !bycontrato);
            me_observacoes = LayoutControlComponentDesigner.MemoEdit().Create();
            le_operacaoordemservico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: !bycontrato);
            te_operacaoordemservico = LayoutControlComponentDesigner.TextEdit().Create(readOnly: false);
            // The deal lookup's data source is filled lazily in OnChangedCurrent, which also
            // constrains it by tiponegocio according to the category.
            le_negocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: false);

            //Tab Control
            tc_ordemservicoobjetoservico = LayoutControlComponentDesigner.TabControl().Create();
            // The Equipamentos page hosts the OS item browser, which RegisterDetails attaches to
            // it later.
            tp_ordemservicoobjetoservico = LayoutControlComponentDesigner.TabControl().CreateTab(tc_ordemservicoobjetoservico, "Equipamentos");
            
            // Created editable, but OnChangedCurrent disables it on every load, so the category
            // cannot be changed from this screen once an OS is shown.
            le_os_categoria = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(readOnly: false);

            // Concluir runs EventCloseOS_OnClick. OnChangedCurrent enables it only for a saved OS
            // in Preliminar or Agendada situation.
            btn_encerrar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Concluir", null);
            btn_encerrar.Click += new EventHandler(EventCloseOS_OnClick);

            btn_imprimiretiqueta = LayoutControlComponentDesigner.Button().CreateSimpleButton("Imprimir etiquetas", null);
            btn_imprimiretiqueta.Click += new EventHandler(EventImprimirEtiquetas_OnClick);

            btn_visualizar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Visualizar", null);
            btn_visualizar.Click += new EventHandler(EventVisualizarOS_OnClick);

            // Unlike the buttons above, the reschedule handler is handed to the designer at
            // creation instead of being attached afterwards.
            btn_reagendar = LayoutControlComponentDesigner.Button().CreateSimpleButton("Reagendar", Reagendar_OnClick);
            ce_frete = LayoutControlComponentDesigner.CalcEdit().Create();
            ck_endereco_confirmado = LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_os_virtual = LayoutControlComponentDesigner.CheckEdit().Create("");
            // Disabled at creation. OnChangedCurrent enables it only when the OS may still be
            // switched to virtual.
            ck_os_virtual.Enabled = false;
            // The swap-to-maintenance and generate-damage boxes also start disabled.
            // OnChangedCurrent enables them per category and business area.
            ck_troca_manutencao = LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_troca_manutencao.Enabled = false;
            ck_manutencao_gerar_avaria = LayoutControlComponentDesigner.CheckEdit().Create("");
            ck_manutencao_gerar_avaria.Enabled = false;
            // Left enabled here. EnableButtons ties it to the Preliminar situation and unchecks it
            // for any other situation.
            ck_replicar_endereco_pedido = LayoutControlComponentDesigner.CheckEdit().Create("");

            // tab control endereco
            tc_endereco = LayoutControlComponentDesigner.TabControl().Create();
            // This page receives the address editor's layout in GetLayout.
            tp_detalhe_endereco = LayoutControlComponentDesigner.TabControl().CreateTab(tc_endereco, "Endereço");
            // The address editor's controls must exist before GetLayout asks for its layout and
            // before Bind attaches it to the Endereco property.
            EnderecoViewLayout.CreateComponents();

            // This page shows the linked-OS browser. OnChangedCurrent makes it visible only for
            // the EntregaTroca and TransferenciaEntrega categories.
            tp_ordemretiradasgeradas = LayoutControlComponentDesigner.TabControl().CreateTab(tc_ordemservicoobjetoservico, "OS Retiradas Geradas");

            tp_geral_resumo_pos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_ordemservicoobjetoservico, "Resumo");
            
            // Selecting the Resumo page reloads the summary for the current OS, so the grid
            // matches the record even when it changed while another page was open. When no entity
            // is current, nothing is loaded.
            tc_ordemservicoobjetoservico.SelectedPageChanged += (__s, __e) => 
            {
                OrdemServicoEntity t_OrdemServico = GetCurrent();
                if (__e.Page == tp_geral_resumo_pos && t_OrdemServico != null)
                {
                    Refresh_Resumo_PosProcessamento(t_OrdemServico);
                }
            };
            // The grid fills the Resumo page through the one-row layout built in
            // GetLayoutGeralResumo_PosProcessamento.
            grid_resumo = LayoutControlComponentDesigner.GridControl().Create("Documentos Gerados", System.Windows.Forms.DockStyle.Fill);
            view_resumo = LayoutControlComponentDesigner.GridView().Create(grid_resumo);
            // The period combo lists the Periodo values and is bound to the periodo property in
            // Bind.
            cb_periodo = LayoutControlComponentDesigner.ComboBox().Create<Periodo>();
            // A click on the action cell of a summary row performs the action named by that cell's
            // text. The row type picks the fiscal-document branch or the dispatch-order branch,
            // and every exit ends the handler.
            view_resumo.RowCellClick += (Object Sender, RowCellClickEventArgs e) =>
            {
                // Clicks on any other column are ignored. The test is on the caption, so it has to
                // stay equal to the caption given to the acoes column further down.
                if (e.Column.Caption != "Ações")
                    return;

                Guid id = Guid.Empty;
                // The clicked row is read from the grid view by RowHandle, so it follows the
                // view's own sorting and filtering.
                ResumoOSEntity linha_resumo = (ResumoOSEntity)view_resumo.GetRow(e.RowHandle);
                // Rows of any type other than the two handled below do nothing.
                switch (linha_resumo.tipo)
                {
                    case TipoLinhaResumo.DocumentoFiscal:
                        if (linha_resumo.registro.HasValue)
                        {
                            // A generated fiscal document carries its id in registro. That id is
                            // what the external executable receives first on its command line.
                            id = linha_resumo.registro.Value;
                        }
                        else
                        {
                            // When the fiscal document has not been generated yet and the action
                            // is "Gerar", the DANFE is generated and the screen reloaded. The
                            // break leaves the switch, so none of the emit or view paths below
                            // run.
                            if ((string)e.CellValue == "Gerar")
                            {
                                Controller.GeraDANFE(GetCurrent(), false, false);
                                var ordemServicoEntity = Controller.RetriveByID(GetCurrent());
                                OnChangedCurrent(ordemServicoEntity);
                                break;
                            }
                        }

                        // Everything from here on uses id. If the row has no registro and the
                        // action is not "Gerar", id stays Guid.Empty.
                        string path;
                        // Both paths below are built by plain string concatenation onto the
                        // installation path from configuration, with no separator added between
                        // the parts.
                        var conf = new ConfiguracoesController();
                        string pathInstalacao = conf.RetornaPathInstalacao();
                        string path_Danfe = pathInstalacao + "Arquivos\\DANFEs\\";
                        
                        // Command-line arguments for the external Estoque executable: the user
                        // code and the connection password, each preceded by a space.
                        // Executar_linhadecomando puts the document id in front of them.
                        string parametros = " " + DataBaseSessionSingleton.GetInstance().GetSession().User.Codigo + " " + DataBaseConnSingleton.GetInstance().GetConn().Password;
                        // The executable's file name is the description text of the Estoque value
                        // of ApplicationTypeExe, appended to the installation path.
                        path = pathInstalacao + Enumerations.GetEnumDescription(ApplicationTypeExe.Estoque);
                        // A rejected document goes down the emit path again, whatever the action
                        // cell says.
                        if ((string)e.CellValue == "Emitir" || linha_resumo.situacao == "Rejeitado")
                        {
                            //VerificaDataEntradaSaida

                            NotaEletronicaEntity notaEletronicaEntity;
                            // The controller is disposed right after the single lookup, and only
                            // the entity is kept.
                            using (var notaEletronicaController = new Dalnovio.Feature.NotaEletronica.NotaEletronicaController())
                            {
                                notaEletronicaEntity = notaEletronicaController.RetriveOne(x => x.id == id);
                            }

                            // Both failure branches below show a message and break out of the
                            // switch before the executable is started.
                            if (notaEletronicaEntity != null)
                            {
                                // Emission is refused when the stored entry/exit date is before
                                // today. That date has to be changed in the other system first.
                                if (notaEletronicaEntity.dataentradasaida < DateTime.Today)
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
                            //FIM

                            parametros += " EMITIR";
                            // The EMITIR verb appended just above goes after the two session
                            // values, so the executable receives the id, the user code, the
                            // password and EMITIR in that order. question is completed into the
                            // confirmation text by Executar_linhadecomando.
                            string question = "Emitir a NFe";
                            // Returns false only when the user declines the confirmation prompt. A
                            // process that times out still counts as true.
                            bool retorno_linhadecomando = Executar_linhadecomando(path, id, parametros, question);

                            // When the user declines, nothing else runs: no log is read and the
                            // summary is not refreshed.
                            if (retorno_linhadecomando == false)
                            {
                                break;
                            }

                            // The log controller is disposed after its single query.
                            Log_NotaEletronicaEntity log;
                            using (var log_nfe = new Feature.NotaEletronica.Log_NotaEletronicaController())
                            {
                                // Reads the newest log entry for this document, sorted by data
                                // descending. A result message is shown only when that entry is an
                                // emission.
                                log = log_nfe.RetriveAll(x => x.id_docfis == id, x => x.data, true).FirstOrDefault();
                            }
                            // When there is no log, or the newest entry is another action, no
                            // message appears and the summary is not refreshed.
                            if (log?.acao == "Emissão")
                            {
                                // The message box is shown through the grid's UpdateUI.
                                grid_resumo.UpdateUI(() =>
                                {
                                    GUI.InfoMessage(log.mensagem);
                                }
                                );
                                Refresh_Resumo_PosProcessamento(GetCurrent());
                            }
                        }
                        else
                        {
                            // Apart from emitting, only the Visualizar DANFE action does anything.
                            // Any other cell text on a fiscal-document row falls through to the
                            // break.
                            if ((string)e.CellValue == "Visualizar DANFE")
                            {
                                string question = "Visualizar a DANFE";
                                // The DANFE verb asks the executable to produce the PDF instead of
                                // emitting.
                                parametros += " DANFE";
                                bool retorno_linhadecomando = Executar_linhadecomando(path, id, parametros, question);
                                if (retorno_linhadecomando == false)
                                {
                                    break;
                                }

                                try
                                {
                                    // The external process is expected to have written the PDF to
                                    // this fixed file name in the DANFEs folder. When the file is
                                    // not there, Process.Start throws and the catch below shows
                                    // the error.
                                    System.Diagnostics.Process.Start(path_Danfe + "pdf" + ".pdf");
                                }
                                catch (Exception)
                                {
                                    GUI.ErrorMessage("Não foi possível localizar o arquivo especificado!");
                                }
                            }
                        }
                        // Ends the fiscal-document case after emitting, viewing or doing nothing.
                        break;
                    case TipoLinhaResumo.OrdemDeExpedicao:
                        // Only the Gerar action is handled for dispatch-order rows. Other cell
                        // values do nothing.
                        if ((string)e.CellValue == "Gerar")
                        {
                            // A virtual OS (no trip) never gets a dispatch order.
                            if (GetCurrent().os_virtual)
                            {
                                GUI.AlertMessage("Não é possível gerar Ordem de Expedição em OS Virtual");
                                break;
                            }
                            // Declining the question leaves everything as it was.
                            var pergunta = GUI.QuestionMessage("Gostaria de Gerar uma ordem de expedição?");
                            if (pergunta)
                            {
                                // Creates the dispatch order without the reschedule flag. That
                                // method refreshes the summary itself on success.
                                CreateOrdemExpedicaoByOrdemServico();
                            }
                        }
                        break;
                    default:
                        break;
                }
            };

            // Each column's field name has to match a ResumoOSEntity property, since the grid is
            // bound to a list of those entities.
            documentogerado = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Documentos Gerados", "documentogerado");
            documentogerado.Visible = true;
            numero = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Número", "numero");
            numero.Visible = true;
            situacao = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Situação", "situacao");
            situacao.Visible = true;
            // The caption Ações is what the RowCellClick handler compares against, so renaming it
            // would stop every action on the grid.
            acoes = LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Ações", "acoes");
            acoes.Visible = true;

            // Row-level background colours are switched off for even, odd, focused, selected and
            // unfocused-selected rows, and the focused-row appearance is disabled. The per-column
            // colours set below then stay the same whatever row is selected.
            view_resumo.Appearance.EvenRow.Options.UseBackColor = false;
            view_resumo.Appearance.OddRow.Options.UseBackColor = false;
            view_resumo.Appearance.FocusedRow.Options.UseBackColor = false;
            view_resumo.Appearance.SelectedRow.Options.UseBackColor = false;
            view_resumo.Appearance.HideSelectionRow.Options.UseBackColor= false;
            view_resumo.OptionsSelection.EnableAppearanceFocusedRow = false;

            // The document column is drawn as a filled cell with white bold Arial 10 text.
            view_resumo.Columns["documentogerado"].AppearanceCell.Options.UseForeColor = true;
            view_resumo.Columns["documentogerado"].AppearanceCell.ForeColor = Color.White;
            view_resumo.Columns["documentogerado"].AppearanceCell.Font = new Font("Arial", 10, (FontStyle.Bold));
            view_resumo.Columns["documentogerado"].AppearanceCell.BackColor = Color.FromArgb(66,139,202);

            // The action column uses underlined coloured text, marking the cells that respond to
            // clicks.
            view_resumo.Columns["acoes"].AppearanceCell.Options.UseForeColor = true;
            view_resumo.Columns["acoes"].AppearanceCell.ForeColor = Color.FromArgb(66, 139, 202);
            view_resumo.Columns["acoes"].AppearanceCell.Font = new Font("Arial", 10, (FontStyle.Underline));


            rd_etiqueta_equipamento = LayoutControlComponentDesigner.RadioGroup().Create(2);
            // Switching the radio shows one lookup and hides the other through AtualizaRadio.
            rd_etiqueta_equipamento.SelectedIndexChanged += new EventHandler(AtualizaRadio);
            // Items are added in this order, so Equipamento is index 0 and Etiqueta index 1.
            // AtualizaRadio relies on exactly these indexes.
            rdi_equipamento = LayoutControlComponentDesigner.RadioGroupItem().Create("Equipamento");
            rdi_etiqueta = LayoutControlComponentDesigner.RadioGroupItem().Create("Etiqueta");
            LayoutControlComponentDesigner.RadioGroup().AddControl(rd_etiqueta_equipamento, rdi_equipamento);
            LayoutControlComponentDesigner.RadioGroup().AddControl(rd_etiqueta_equipamento, rdi_etiqueta);

            // The first argument becomes the control name. AtualizaAtivo sends an editor named
            // volume to SelecionandoVolume and any other editor to SelecionandoAtivo.
            le_etiqueta = LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("volume", "numero", "Número da Etiq.", null);
            // KeyDown and CloseUp both lead to AtualizaAtivo. KeyDown acts only on Enter and wraps
            // the key event, while CloseUp passes the popup choice.
            le_etiqueta.KeyDown += AtualizaAtivo;
            le_etiqueta.CloseUp += AtualizaAtivo;
            // The equipment lookup's data source is set by CarregaListaEquipamentos and later read
            // back by SelecionandoAtivo and ConfirmacaoEmLote.
            le_equipamento = LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("equipamento", "numero_serie", "Equipamento", null);
            le_equipamento.KeyDown += AtualizaAtivo;
            le_equipamento.CloseUp += AtualizaAtivo;

            // NullText and NullValuePrompt both hold the same hint while nothing is selected.
            le_etiqueta.Properties.NullText = "Selecione a etiqueta";
            le_etiqueta.Properties.NullValuePrompt= "Selecione a etiqueta";

            le_equipamento.Properties.NullText = "Selecione o equipamento";
            le_equipamento.Properties.NullValuePrompt = "Selecione o equipamento";
        }

        /// <summary>
        /// Runs the checks for the category in order: dispatch order on a non-virtual OS, early
        /// contract return on a pickup, damage management on maintenance. Any failed check or
        /// declined question returns before Controller.Close. After a close attempt the OS is
        /// always reloaded.
        /// </summary>
        private void EventCloseOS_OnClick(object Sender, EventArgs e)
        {
            var OS = GetCurrent();
            if (OS.os_virtual == false)
            {
                // The categoria tipo values 3 and 4 are compared as raw integers. Such an OS
                // cannot be closed until a dispatch order exists; the alert points the user to the
                // Resumo tab.
                var ExisteOperacao = new int[] { 3, 4 }.Contains((int)OS.OrdemServicoCategoria.tipo);
                if (ExisteOperacao == true)
                {
                    // Asks the controller whether a dispatch order exists for this OS id.
                    var GerouOE = Controller.GerouOrdemExpedicao(OS.ordemservico);
                    if (GerouOE == false)
                    {
                        GUI.AlertMessage("A OS de troca não possui ordem de expedição. \nAcesse a guia Resumo para criá-la.");
                        return;
                    }
                }
            }

            //Contratos - Devolução Antecipada
            DevolucoesAntecipadasEntity t_resultado = null;
            // Only a plain Retirada enters the early-return check. RetiradaTroca and
            // TransferenciaRetirada skip it.
            if (OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Retirada)
            {
                // True when at least one item on this pickup was confirmed, meaning its
                // delivery/pickup situation is Sim.
                bool t_ExisteEquipamento = 
                    new OrdemServicoObjetoServicoController().RetriveAll(x => x.ordemservico_id == OS.ordemservico && x.situacao_entregaretirada == SituacaoViagemAtivoBase.Sim).Count > 0;

                // The deal is found through the OS's contract and must be of type Negocio. The
                // first match is used.
                NegocioEntity t_Negocio = new NegocioController().RetriveAll(x => x.id_contrato == OS.contrato && x.tiponegocio == TipoNegocio.Negocio).FirstOrDefault();

                // An early return means the OS was created before the deal's minimum return date.
                // Without a deal, or without a minimum date, the check is false.
                bool t_DevolucaoAntecipada = 
                    t_Negocio != null && 
                    t_Negocio.prazo_minimo_devolucao != null && OS.data_criacao < t_Negocio.prazo_minimo_devolucao;

                // The early-return dialog only opens when both conditions hold. Declining the
                // question aborts the close.
                if (t_DevolucaoAntecipada && t_ExisteEquipamento)
                {
                    if (GUI.QuestionMessage("Confirmar encerramento antecipado do contrato?"))
                    {
                        bool t_EnderecoPreenchido = false;
                        DevolucaoAntecipadaViewEdit t_DevolucaoAntecipada_ViewEdit = new DevolucaoAntecipadaViewEdit();
                        // livre_edicao is set before the dialog is configured, so the dialog opens
                        // editable.
                        t_DevolucaoAntecipada_ViewEdit.livre_edicao = true;
                        // The record is pre-filled from the OS and the deal found above: close
                        // number from the OS's own deal, close date from the OS creation date,
                        // order date and minimum return date from the contract deal.
                        DevolucoesAntecipadasEntity t_DevolucaoAntecipada_Entity = new DevolucoesAntecipadasEntity()
                        {
                            codigo = "",
                            created_at = DateTime.Now,
                            created_by = DataBaseSessionSingleton.GetInstance().GetSession().User.Codigo,
                            numero_encerramento = OS.Negocio.numero,
                            data_encerramento = OS.data_criacao,
                            data_pedido = t_Negocio.datadonegocio,
                            id = Guid.NewGuid(),
                            numero_os = OS.numero,
                            prazo_minimo_devolucao = t_Negocio.prazo_minimo_devolucao,
                            id_ordemservico_retirada = OS.ordemservico,
                        };
                        // The dialog edits a shallow copy, so the result is read back through
                        // GetCurrent() on the dialog instead of from the entity built here.
                        YodaLayoutViewDesigner.ConfigureLayoutViewEdit(t_DevolucaoAntecipada_ViewEdit, YodaViewLayoutMode.Web, t_DevolucaoAntecipada_Entity.ShallowCopyEntity()).
                            ShowModal();

                        t_resultado = t_DevolucaoAntecipada_ViewEdit.GetCurrent();
                        // A result with no tratamento counts as "no action chosen" and the close
                        // is aborted. Otherwise the result goes into Controller.Close.
                        t_EnderecoPreenchido = t_resultado.tratamento != null;
                        if (!t_EnderecoPreenchido)
                        {
                            GUI.AlertMessage("Não foi selecionada nenhuma ação. Operação abortada.");
                            return;
                        }
                    }
                    else
                    {
                        GUI.AlertMessage("Abortando operação.");
                        return;
                    }
                }
            }

            //Contratos - Gestão de avaria
            if (OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Manutencao && OS.gera_avaria)
            {
                // This block runs only for Manutencao with gera_avaria, which is bound to the Gera
                // Avaria box. Only the first item of the OS is examined, and its asset supplies
                // the serial and base object for the damage record.
                OrdemServicoObjetoServicoEntity t_ososo = new OrdemServicoObjetoServicoController()
                    .RetriveAll(x => x.ordemservico_id == OS.ordemservico).FirstOrDefault();
                // An asset with no base object, or an empty one, skips damage handling entirely.
                if (t_ososo != null && t_ososo.Ativo?.objetoservicobase != null && t_ososo.Ativo?.objetoservicobase != Guid.Empty)
                {
                    GestaoAvariaEntity t_avaria = new GestaoAvariaController()
                        .RetriveAll(x => x.ordemservico_retirada == OS.ordemservico).FirstOrDefault();
                    // When a damage record already exists for this OS, the dialog is not shown
                    // again.
                    if (t_avaria == null)
                    {
                        // This dialog gets the new entity itself, not a shallow copy as the
                        // early-return dialog does.
                        GestaoAvariaViewEdit t_gestaoAvaria_ViewEdit = new GestaoAvariaViewEdit();
                        GestaoAvariaEntity t_gestaoAvaria_Entity = new GestaoAvariaEntity()
                        {
                            created_at = DateTime.Now,
                            created_by = DataBaseSessionSingleton.GetInstance().GetSession().User.Codigo,
                            ativo_numeroserie = t_ososo.Ativo.numero_serie,
                            objetoservicobase = t_ososo.Ativo.objetoservicobase,
                            os_numero = OS.numero,
                            os_data = OS.data_criacao,
                            ordemservico_retirada = OS.ordemservico,
                            contrato = (Guid)OS.contrato, // Devido à validação feita apenas neste caso, não é possível haver "contrato = null"
                            contrato_codigo = OS.contrato_codigo
                        };
                        // The result is read back through the dialog's GetCurrent after the modal
                        // window closes.
                        YodaLayoutViewDesigner.ConfigureLayoutViewEdit(t_gestaoAvaria_ViewEdit, YodaViewLayoutMode.Web, t_gestaoAvaria_Entity)
                            .ShowModal();

                        // No tratamento after the dialog counts as an unsaved record, and the
                        // close stops here.
                        bool t_GestaoPreenchida = t_gestaoAvaria_ViewEdit.GetCurrent().tratamento != null;
                        if (!t_GestaoPreenchida)
                        {
                            GUI.AlertMessage("A gestão de avaria não foi salva.");
                            return;
                        }
                        // TaxaLiberada with an empty observation is treated the same as an unsaved
                        // record, and the close is aborted.
                        bool t_ReposicaoCompleta = t_gestaoAvaria_ViewEdit.GetCurrent().tratamento == TipoTratamentoCobranca.TaxaLiberada &&
                            string.IsNullOrEmpty(t_gestaoAvaria_ViewEdit.GetCurrent().observacao);
                        if (t_ReposicaoCompleta)
                        {
                            GUI.AlertMessage("A gestão de avaria não foi salva.");
                            return;
                        }
                    }
                }
            }
            //FIM

            var resultSet_close = Controller.Close(GetCurrent(), t_resultado);
            // A close error is shown as it comes. Neither the fiscal-document check nor the
            // address replication follows it.
            if (resultSet_close.HasError())
                GUI.ErrorMessage(resultSet_close.Mensagem);
            else
            {
                // Runs only when the close succeeded, and shows the final success message.
                VerificaDocumentoFiscal(OS: GetCurrent());

                //ORD. 88190 - Replicar endereco para o pedido / contrato 
                if(ck_replicar_endereco_pedido.Checked && OS.negocio_id != null && OS.negocio_id != Guid.Empty)
                {
                    // Replication needs the box checked and a deal on the OS. Its failure is
                    // reported without undoing the close.
                    APIResultSet ret_Update_Endereco_Documento = Controller.ReplicarEnderecoNoPedido(OS);
                    if (ret_Update_Endereco_Documento.HasError())
                    {
                        GUI.ErrorMessage("OS concluída, porém o endereço não foi replicado no pedido: " + ret_Update_Endereco_Documento.Mensagem);
                    }
                }
                //FIM
            }

            // The OS is reloaded from the database whether the close succeeded or failed.
            var OrdemServico = Controller.RetriveByID(GetCurrent());
            // Passing the reloaded entity through OnChangedCurrent rebinds the editors and
            // recomputes every enable flag for the new situation.
            OnChangedCurrent(OrdemServico);            
        }

        /// <summary>
        /// OS - Item 72249: 
        /// Alertar caso ainda exista DF gerado na OS com sinal 0 ou 1, 
        /// caso contrário mostrar mensagem de operação concluída
        /// </summary>
        /// <param name="OS"></param>
        private void VerificaDocumentoFiscal(OrdemServicoEntity OS)
        {
            // Only chooses which message to show after a successful close. It changes no data and
            // stops nothing.
            OrdemServicoObjetoServicoController os_ososo_Controller = new OrdemServicoObjetoServicoController();
            var osososList = os_ososo_Controller.RetriveAll(x =>
                x.ordemservico_id == OS.ordemservico &&
                x.situacao_entregaretirada == SituacaoViagemAtivoBase.Sim
            );
            // Items confirmed with situation Sim mark this as a pickup or swap. For those,
            // remaining invoices are expected and no warning is shown.
            bool retiradaOuTroca = osososList.Count > 0;

            // PossuiNfeAssociada returns false after a query error, so in that case the plain
            // success message is shown right after the error box.
            if (PossuiNfeAssociada(OS.ordemservico) && !retiradaOuTroca)
            {
                GUI.InfoMessage("OS concluída com sucesso, porém não foram excluídas as notas vinculadas a mesma.");
                return;
            }
            GUI.InfoMessage("OS Concluída com sucesso!");
        }

        /// <summary>
        /// OS - Item 72249: Consulta as notas vinculadas a uma OS e se foram excluídas
        /// </summary>
        /// <param name="ordemservico"></param>
        private bool PossuiNfeAssociada(Guid ordemservico)
        {
            try
            {
                // The connection comes from the shared connection singleton. It is disposed at the
                // end of the using block, which closes it.
                using (NpgsqlConnection conn = (NpgsqlConnection)DataBaseConnSingleton.GetInstance().GetConn().GetDBConnection())
                {
                    // Opened explicitly because the command below runs directly on this
                    // connection.
                    conn.Open();

                    // Counts invoices linked to this OS whose sinal is 0 or 1. The OS id is passed
                    // as a parameter.
                    string query = @"
                        SELECT COUNT(*)
                        FROM servicos.ordensservicos_docfis osdoc
                        JOIN ns.df_docfis nota ON nota.id = osdoc.docfis_id
                        WHERE osdoc.ordemservico_id = @os_id
                        AND nota.sinal IN (0, 1)";

                    using (NpgsqlCommand cmd = new NpgsqlCommand(query, conn))
                    {
                        // AddWithValue sends the Guid as a typed parameter, so it never becomes
                        // part of the SQL text.
                        cmd.Parameters.AddWithValue("@os_id", ordemservico);
                        // PostgreSQL returns COUNT(*) as bigint, so the result is unboxed as long.
                        long count = (long)cmd.ExecuteScalar();
                        // Any count above zero means at least one linked invoice with sinal 0 or 1
                        // remains.
                        return count > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and reported as no invoices, so the caller still completes.
                GUI.ErrorMessage("Erro ao verificar NFes associadas: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Verifica qual o método para buscar a lista de equipamentos
        /// </summary>
        /// <param name="os"></param>
        /// <param name="categoria"></param>
        /// <returns></returns>
        private Func<Guid, List<BaseAtivoEntity>> MetodoListaEquipamentos(OrdemServicoEntity os, OrdemServicoCategoriaEntity categoria)
        {
            // Without a category, the list is every equipment on the trip for the OS's
            // establishment whose situacao is not 5. The establishment id is quoted into the
            // filter text.
            if (categoria == null)
                return (_id) => Controller.RetornaEquipamentosNaViagem(os, " situacao <> 5 and estabelecimento = " + os.estabelecimento_id.ToString().ToQuotedStr());

            // Every category that is not a delivery uses the pickup list, including maintenance.
            if(categoria.isEntrega() == false)
                return Controller.EquipamentosParaRetirada;

            // A virtual OS has no trip (its check box reads OS sem Viagem?), so deliveries list
            // the available equipment instead of what was loaded on a trip.
            if (os.os_virtual == true)
                return Controller.EquipamentosDisponiveisParaEntregaVirtual;

            // Non-virtual deliveries list the equipment embarked for delivery. Every returned
            // function takes the OS id, while the category-less lambda above ignores its argument.
            return Controller.EquipamentosEmbarcadosParaEntrega;
        }

        /// <summary>
        /// Recomputes the whole screen for the entity just loaded: label texts, one-time menu
        /// items, visibility and enablement of check boxes, tabs and buttons, lookup constraints,
        /// the summary grid and the equipment list. It runs again after every action here that
        /// reloads the OS.
        /// </summary>
        public override void OnChangedCurrent(OrdemServicoEntity a_entity)
        {
            // The base implementation runs first, before any control is adjusted for the new
            // entity.
            base.OnChangedCurrent(a_entity);

            // Categoria and t_Negocio may be null. t_Negocio.id_operacao and t_AreaNegocio members
            // are read without a check, so an OS with no deal or business area throws in this
            // method.
            var Categoria = new OrdemServicoCategoriaController().RetriveOne(x => x.os_categoria == a_entity.os_categoria);
            var t_Negocio = new NegocioController().RetriveOne(x => x.documento == a_entity.negocio_id);
            var t_AreaNegocio = new AreaNegocioController().RetriveOne(x => x.proposta_operacao == t_Negocio.id_operacao);

            //Configura o text do campo Data Início Cobrança para Data Fim Cobrança no caso de Retirada
            var layout = LayoutViewEdit?.Layout;
            // The layout item is found by its control so its caption can be switched. With no
            // layout yet, nothing changes.
            var itemDataCobranca = layout?.GetItemByControl(de_datainiciocobranca);
            if (itemDataCobranca != null)
                de_datainiciocobranca.UpdateUI(() =>
                {
                    // Example: a Retirada OS shows Data Fim Cobrança over the same bound field,
                    // inicio_fim_cobranca. Any other category, or no category, shows Data Início
                    // Cobrança.
                    if (Categoria != null && Categoria.isRetirada())
                        itemDataCobranca.Text = "Data Fim Cobrança";
                    else
                        itemDataCobranca.Text = "Data Início Cobrança";
                });
            //FIM

            if (OSdeRetiradaTransferenciaFiliais())
            {
                // Such an OS gets only a hint and no menu items. t_itensCriados stays false, so a
                // later OS loaded into the same view can still get its menu.
                SetItemMenuHint("Retirada de transferência entre filiais não tem frete nem gera NFe");
            }
            else
            if (!t_itensCriados)
                // Itens do menu
            {
                // Every item below is added at most once per instance, based on the first OS
                // loaded that reaches this branch.
                var config = new ConfiguracoesController();
                // Read once, when the menu is first built. Later setting changes do not alter the
                // items already added.
                bool FaturarFreteComRPS = config.FaturarFreteComRPS();
                if (FaturarFreteComRPS)
                {
                    AddItemMenu(YodaUtilPopupMenu.NewItem(
                        "bt_faturar_frete",
                        "Faturar Frete com RPS/DPS",
                        SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE(),
                        EventFaturarFreteComRPS_OnClick));
                }
                // The freight invoice item is left out when RPS/DPS freight billing is on, so only
                // one freight billing path is offered.
                if (config.GeraDocumentoCobranca() && !NegocioSrv.PedidoDeTransferencia(t_Negocio) && !FaturarFreteComRPS)
                {
                    AddItemMenu(YodaUtilPopupMenu.NewItem(
                       "bt_gera_fatura_frete",
                       CaptionBtnGerarFaturaFrete(),
                       SimpleSingleton<ResourceImage>.GetInstance().Feature().PriceSmall(),
                       GeraFaturaFrete
                    ));
                }
                // The CTe item depends only on the GeraCte setting.
                bool GeraCte = new Dalnovio.Feature.Configuracoes.ConfiguracoesController()
                    .getConfigurationBool(Dalnovio.Feature.Configuracoes.LocacoesConfig.GeraCte);
                if (GeraCte)
                {
                    AddItemMenu(YodaUtilPopupMenu.NewItem(
                        "bt_gera_cte",
                        "Gerar CTe",
                        SimpleSingleton<ResourceImage>.GetInstance().Feature().PriceSmall(),
                        EventGerarCTe_OnClick));
                }

                // Manutenção não tem nenhum menu de NF
                if (Categoria.tipo != OrdemServicoCategoria.Manutencao)
                {
                    // "bt_gera_nfe" is used as the name for two different items here.
                    AddItemMenu(YodaUtilPopupMenu.NewItem(
                        "bt_gera_nfe",
                        "Gerar NFe",
                        SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE(),
                        EventGerarNFe_OnClick));

                    // Vendas não tem como gerar NF de devolução/retirada
                    if (!NegocioSrv.VendaDeAtivo(t_Negocio))
                    {
                        // The caption depends on the category: Retorno for deliveries, Remessa for
                        // pickups.
                        AddItemMenu(YodaUtilPopupMenu.NewItem(
                            "bt_gera_nfe",
                            this.captionBtnNfe(Categoria),
                            SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE(),
                            EventGerarNFeDevolucao_OnClick));
                    }
                }

                // Set before the remaining items, and the flag covers the whole block even though
                // up to two more items are added after it.
                t_itensCriados = true;
                // Batch confirmation is offered only when the OS is Preliminar at the time the
                // menu is first built. A later change of situation does not add or remove it.
                if (a_entity.situacao == SituacaoOrdemServico.Preliminar && Categoria.tipo != OrdemServicoCategoria.Manutencao)
                {
                    AddItemMenu(YodaUtilPopupMenu.NewItem(
                        "bt_confirmacao_lote",
                        "Confirmação de equipamento em lote",
                        null,
                        ConfirmacaoEmLote_OnClick));
                }

                // Only plain Retirada OS can associate an existing pickup NFe.
                if (Categoria.tipo == OrdemServicoCategoria.Retirada)
                {
                    AddItemMenu(YodaUtilPopupMenu.NewItem(
                            "bt_associar_nfe",
                            "Associar NFe de Retirada",
                            null,
                            EventAssociarNFeRetirada_OnClick));
                }
            }

            // le_negocio is null before CreateComponents. This guard skips every control update
            // below until the editors exist.
            if (le_negocio != null)
            {
                // Category lookup constraints and conditions are cleared on every load, before the
                // lookup is refreshed further down.
                if (OrdemServicoCategoriaLookup != null)
                {
                    OrdemServicoCategoriaLookup.ClearConstraints();
                    OrdemServicoCategoriaLookup.ClearConditions();
                }

                // Dispatch-order rows that already have a number (not "Pendente") block switching
                // the OS to virtual. The list is only inspected when the summary holds more than
                // one row.
                List<ResumoOSEntity> resumolist = (List<ResumoOSEntity>)view_resumo.DataSource;
                List<ResumoOSEntity> existe = new List<ResumoOSEntity>();
                if (resumolist != null && resumolist.Count() > 1)
                {
                    // Example: summary rows for an NFe and for a dispatch order numbered 15 put
                    // one entry in existe, which disables the virtual box below.
                    existe = resumolist.Where(x => x.tipo == TipoLinhaResumo.OrdemDeExpedicao && x.numero != "Pendente").ToList();
                }

                // The patient field shows only when the global setting is on and the business area
                // uses patients. ShowHideControl's second argument means "hide".
                bool UsaPaciente = bool.Parse((new ConfiguracoesController()).getConfiguration(LocacoesConfig.UtilizaPaciente, "False", Aplicacoes.dalvanixLocacoes));
                // Starts hidden. It becomes visible only when both the setting and the business
                // area allow patients.
                bool exibePaciente = false;

                if (UsaPaciente)
                {
                    exibePaciente = t_AreaNegocio.utilizapaciente;
                }

                // Both patient editors get the same visibility.
                le_paciente.UpdateUI(() => { ShowHideControl(le_paciente, !exibePaciente); });
                te_paciente.UpdateUI(() => { ShowHideControl(te_paciente, !exibePaciente); });

                ck_troca_manutencao.UpdateUI(() =>
                {
                    // The swap-to-maintenance box is editable only for EntregaTroca and visible
                    // only for swap categories.
                    ck_troca_manutencao.Enabled = Categoria.tipo == OrdemServicoCategoria.EntregaTroca;
                    ShowHideControl(ck_troca_manutencao, !Categoria.isTroca());
                });

                // Visibility and enablement follow the same condition, so the box is either shown
                // and editable or hidden.
                ck_manutencao_gerar_avaria.UpdateUI(() =>
                {
                    var result = (Categoria.tipo == OrdemServicoCategoria.Manutencao && t_AreaNegocio.usa_gestaoavaria);
                    ck_manutencao_gerar_avaria.Enabled = result;
                    ShowHideControl(ck_manutencao_gerar_avaria, !result);
                });

                ck_replicar_endereco_pedido.UpdateUI(() =>
                {
                    // Replicating the address is offered only for TransferenciaEntrega. In any
                    // other category the box is unchecked, so Close never replicates.
                    var result = Categoria != null && Categoria.tipo == OrdemServicoCategoria.TransferenciaEntrega;
                    if (result == false)
                    {
                        ck_replicar_endereco_pedido.Checked = false;
                    }
                    ShowHideControl(ck_replicar_endereco_pedido, !result);
                });

                ck_os_virtual.UpdateUI(() =>
                {
                    // Virtual mode can be toggled only on a Preliminar, non-delivery OS with no
                    // numbered dispatch order. A pickup that is already virtual cannot be switched
                    // back.
                    ck_os_virtual.Enabled = Categoria.tipo != OrdemServicoCategoria.Entrega && a_entity.situacao == SituacaoOrdemServico.Preliminar
                                            && existe.Count() <= 0 && (Categoria.tipo != OrdemServicoCategoria.Retirada || a_entity.os_virtual == false);

                    // The category lookup is disabled on every load.
                    le_os_categoria.Enabled = false;
                    // The client can be changed only on a manually created OS opened without a
                    // contract.
                    le_cliente.Enabled = (a_entity.origem == OrigemOrdemServico.Manual && bycontrato == false);
                    // The panel buttons are added at most once. They are skipped for virtual OS,
                    // except for a pickup for a transfer between branches.
                    if (this.AdicionouBotoesPaineis == false && (a_entity.os_virtual == false || this.OSdeRetiradaTransferenciaFiliais()))
                        this.AdicionarBotoesPaineis();
                    // Freight is editable on deliveries when the business area does not process
                    // the first rental, and always on pickups. Further down it is locked again if
                    // the per-product price table is used.
                    ce_frete.Enabled = (Categoria != null && Categoria.tipo == OrdemServicoCategoria.Entrega && t_AreaNegocio.processa_primeira_locacao == false) || (Categoria != null && Categoria.tipo == OrdemServicoCategoria.Retirada);
                });

                if (Categoria == null)
                {
                    // Without a category, the linked-OS tab is hidden and the billing date cannot
                    // be edited.
                    tp_ordemretiradasgeradas.UpdateUI(() => { tp_ordemretiradasgeradas.PageVisible = false; });
                    de_datainiciocobranca.UpdateUI(() => { de_datainiciocobranca.Enabled = false; });
                }
                else
                {
                    tp_ordemretiradasgeradas.UpdateUI(() => { tp_ordemretiradasgeradas.PageVisible = Categoria.tipo == OrdemServicoCategoria.EntregaTroca || Categoria.tipo == OrdemServicoCategoria.TransferenciaEntrega; });
                    // Billing-date editing follows the same rule as freight: deliveries in areas
                    // that do not process the first rental, and every pickup.
                    de_datainiciocobranca.UpdateUI(() => { de_datainiciocobranca.Enabled = (!t_AreaNegocio.processa_primeira_locacao && Categoria.tipo == OrdemServicoCategoria.Entrega) || Categoria.tipo == OrdemServicoCategoria.Retirada; });

                    // The deal lookup's source is loaded once, the first time an OS with a
                    // category is shown.
                    if (le_negocio.Properties.DataSource == null)
                    {
                        le_negocio.UpdateUI(() =>
                        {
                            NegocioLookup.Init();
                        });
                    }

                    // Old constraints are cleared before the new one is pushed, so only one
                    // tiponegocio filter is active when Refresh runs.
                    le_negocio.UpdateUI(() => { NegocioLookup.ClearConstraints(); });
                    // Deals are filtered by tiponegocio: 1 for pickups, 0 for every other
                    // category.
                    if (Categoria.tipo != OrdemServicoCategoria.Retirada)
                    {
                        // The constraint value is a lambda, so it is read when the lookup queries,
                        // not here.
                        NegocioLookup.PushConstraint("tiponegocio", () => { return 0; });
                    }
                    else
                    {
                        NegocioLookup.PushConstraint("tiponegocio", () => { return 1; });
                    }
                    le_negocio.UpdateUI(() => { NegocioLookup.Refresh(); });
                }
                // The category lookup is initialised the first time it has no data source.
                if (le_os_categoria.Properties.DataSource == null)
                {
                    le_os_categoria.UpdateUI(() =>
                    {
                        OrdemServicoCategoriaLookup.Init();
                    });
                }

                // OS originating from an order skip the category refresh.
                if (a_entity.origem != OrigemOrdemServico.Pedido)
                {
                    le_os_categoria.UpdateUI(() => { OrdemServicoCategoriaLookup.Refresh(); });
                }
                // Applies the Preliminar-only edit rules to the detail browser and editors.
                EnableButtons(a_entity);
            }


            // Same creation guard as above, for the action buttons.
            if (btn_encerrar != null)
            {
                btn_encerrar.UpdateUI(() =>
                {
                    // Closing and rescheduling are allowed only on a saved OS that is Preliminar
                    // or Agendada.
                    btn_encerrar.Enabled = (((a_entity.situacao == SituacaoOrdemServico.Preliminar || a_entity.situacao == SituacaoOrdemServico.Agendada) && !a_entity.KeyIsNull())) ? true : false;
                    // Viewing needs only a saved OS.
                    btn_visualizar.Enabled = !a_entity.KeyIsNull();
                    // Rescheduling follows exactly the closing rule.
                    btn_reagendar.Enabled = btn_encerrar.Enabled;
                });

                // Refresh na guia de resumo, caso tenha sido criada via painel e seja outro registro
                Refresh_Resumo_PosProcessamento(a_entity);


                // Carrega lista de equipamentos
                CarregaListaEquipamentos(a_entity, Categoria);
            }

            // Verifica se utiliza tabela de preço por produto
            if (ce_frete != null && ce_frete.Enabled == true)
            {
                // Freight that the rules above left editable is locked again when it comes from
                // the per-product price table, where AtualizaTotalFrete and Cep_OnChange set it.
                ce_frete.UpdateUI(() => { ce_frete.Enabled = !this.UtilizaTabelaDePrecoPorProduto; });
            }

            // This is a static field on the detail view, so it applies to every open instance.
            OrdemServicoObjetoServicoViewDetail.calcular_frete_retirada = t_AreaNegocio.calcular_frete_retirada;

            // The item browser's new-record button, held here as btSincronizar, is enabled on each
            // load by the rule below.
            SimpleButton btSincronizar = ((YodaLayoutViewBaseBrowser)OrdemServicoObjetoServicoViewDetail.GetLayoutView()).sb_new_record;
            // Falls back to the repository when the entity came without its category navigation
            // property.
            OrdemServicoCategoriaEntity categoria = a_entity.OrdemServicoCategoria;
            if (categoria == null)
            {
                categoria = new YodaRepository<OrdemServicoCategoriaEntity>(false).RetriveOne(x => x.os_categoria == a_entity.os_categoria);
            }
            // Sync is offered only on self-originated delivery OS that are still Preliminar or
            // Agendada.
            btSincronizar.Enabled = categoria.tipo == OrdemServicoCategoria.Entrega &&
                                    a_entity.origem == OrigemOrdemServico.Manual &&
                                    (a_entity.situacao == SituacaoOrdemServico.Preliminar ||
                                     a_entity.situacao == SituacaoOrdemServico.Agendada);
        }

        /// <summary>
        /// Picks the equipment source for the OS and category through MetodoListaEquipamentos and
        /// puts the result into the equipment lookup.
        /// </summary>
        private void CarregaListaEquipamentos(OrdemServicoEntity a_os, OrdemServicoCategoriaEntity categoria = null)
        {
            // Without a category argument it is reloaded from the OS's os_categoria, as happens
            // after each confirmation in SelecionandoAtivo.
            if (categoria == null)
                categoria = new OrdemServicoCategoriaController().RetriveOne(x => x.os_categoria == a_os.os_categoria);

            var _metodo = MetodoListaEquipamentos(a_os, categoria);

            le_equipamento.UpdateUI(() =>
            {
                // The list is fetched inside UpdateUI, together with the data-source assignment.
                le_equipamento.Properties.DataSource = _metodo(a_os.ordemservico);
            });
        }


        /// <summary>
        /// Fills every open item of the OS with a matching free asset from the equipment lookup's
        /// list, then reports which items could not be filled.
        /// </summary>
        private void ConfirmacaoEmLote_OnClick(object sender, ItemClickEventArgs e)
        {
            // The OS must already be stored. The check is on its ordemservico id.
            var t_ordemServico = GetCurrent().ordemservico;
            if (t_ordemServico == Guid.Empty)
            {
                GUI.AlertMessage("A Ordem de Serviço ainda não foi gravada");
                return;
            }

            if (GetCurrent().os_virtual == true)
            {
                GUI.AlertMessage("Não é possível realizar a confirmação em lote para OS sem separação");
                return;
            }

            // The candidate equipment comes from what the lookup currently shows, so
            // CarregaListaEquipamentos must have run first.
            List<BaseAtivoEntity> lista_equipamentos_existentes = (List<BaseAtivoEntity>)le_equipamento.Properties.DataSource;
            // An empty list stops the batch before any item is read.
            if (lista_equipamentos_existentes.Count == 0)
            {
                GUI.AlertMessage("Não foi encontrado nenhum equipamento disponível para realizar a confirmação.");
                return;
            }

            // Distinct relies on the entity's own equality to drop repeats.
            lista_equipamentos_existentes = lista_equipamentos_existentes.Distinct().ToList();

            List<OrdemServicoObjetoServicoEntity> lista_ososo;
            // On a pickup, the items waiting for confirmation already name their asset. On other
            // categories, the open items have no asset yet.
            if(GetCurrent().OrdemServicoCategoria.isRetirada())
                lista_ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == t_ordemServico && z.objetoservicobase_id != null && z.situacao_entregaretirada == SituacaoViagemAtivoBase.NaoInformado);
            else
                lista_ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == t_ordemServico && z.objetoservicobase_id == null && z.situacao_entregaretirada == SituacaoViagemAtivoBase.NaoInformado);

            if (lista_ososo == null || lista_ososo.Count == 0)
            {
                GUI.AlertMessage("Não foi encontrado nenhum item disponível para realizar a Confirmação.");
                return;
            }

            // Items already confirmed or refused (any situation other than NaoInformado) that have
            // an asset are collected so their assets can be excluded.
            List<OrdemServicoObjetoServicoEntity> lista_ososo_existentes = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == t_ordemServico && z.objetoservicobase_id != null && z.situacao_entregaretirada != SituacaoViagemAtivoBase.NaoInformado);
            List<Guid> lista_id_ativos_preenchidos = new List<Guid>();
            if (lista_ososo_existentes != null && lista_ososo_existentes.Count > 0)
            {
                // Assets already confirmed on this OS are excluded, so the same unit is not
                // applied to two items.
                lista_id_ativos_preenchidos = lista_ososo_existentes.Select(x => (x.objetoservicobase_id ?? Guid.Empty)).ToList();
            }

            List<BaseAtivoEntity> lista_equipamentos_disponiveis = new List<BaseAtivoEntity>();
            lista_equipamentos_existentes.ForEach(x => {
                // Example: equipment A, B and C, where B is already on a confirmed item, leaves A
                // and C available.
                if (!lista_id_ativos_preenchidos.Contains(x.objetoservicobase))
                {
                    lista_equipamentos_disponiveis.Add(x);
                }
            });

            string message = string.Empty;
            bool atualizado = false;
            // Each item takes at most one asset, and each asset is removed once used. Example: two
            // items of product P with A and C both of P gives A to the first item and C to the
            // second. A third item of P finds none and adds a line to message.
            foreach (var item_ososo in lista_ososo)
            {
                BaseAtivoEntity ativo;
                // Pickups match on both product and asset. Other categories take the first free
                // unit of the same product.
                if(GetCurrent().OrdemServicoCategoria.isRetirada())
                    ativo = lista_equipamentos_disponiveis.Where(x => x.produto == item_ososo.produto_id && x.objetoservicobase == item_ososo.objetoservicobase_id).FirstOrDefault();
                else
                    ativo = lista_equipamentos_disponiveis.Where(x => x.produto == item_ososo.produto_id).FirstOrDefault();

                // If no free asset matches, the item is skipped and reported.
                if (ativo == null)
                {
                    message += "Não foi encontrado equipamento disponível para um dos itens.\n";
                    continue;
                }
                lista_id_ativos_preenchidos.Add(ativo.objetoservicobase);
                lista_equipamentos_disponiveis.Remove(ativo);

                // A failed API call adds its message, but the asset stays taken, so it is not
                // tried on another item.
                var ret_Atualiza_OSOSO = AplicaAtivoItemOS(ativo, item_ososo);
                if (ret_Atualiza_OSOSO.HasError())
                {
                    message += ret_Atualiza_OSOSO.Mensagem + "\n";
                }
                else
                {
                    atualizado = true;
                }
            }

            // Example: one success and one failure shows Alguns itens não puderam ser atualizados
            // followed by the failure lines. No success shows Nenhum item foi atualizado with the
            // lines. All successes show the info message.
            string message_before_any_item = string.Empty;
            if (atualizado)
            {
                if (message != string.Empty)
                {
                    message_before_any_item = "Alguns itens não puderam ser atualizados.";
                }
                // The item browser is refreshed only when something changed.
                tp_ordemservicoobjetoservico.UpdateUI(() => { OrdemServicoObjetoServicoViewDetail.Refresh(); });
            }
            else
            {
                message_before_any_item = "Nenhum item foi atualizado.";
            }

            if (message != string.Empty)
            {
                GUI.AlertMessage(message_before_any_item + "\n" + message);
            }
            else
            {
                GUI.InfoMessage("Itens atualizados com sucesso.");
            }
        }

        /// <summary>
        /// Returns every establishment in the same asset group as the given one. When it has no
        /// group, the list holds only that establishment.
        /// </summary>
        private static List<Guid> RetornaListagemEstabelecimento(Guid a_estabelecimento)
        {
            List<Guid> t_list_estabelecimento = new List<Guid>();
            // Only the first group row for the establishment is used to find its group.
            GrupoAtivoEstabelecimentoItemEntity t_grupoativo = new GrupoAtivoEstabelecimentoItemController().RetriveOne(x => x.estabelecimento == a_estabelecimento);

            List<GrupoAtivoEstabelecimentoItemEntity> t_grupoAtivoEstabelecimento_list = new List<GrupoAtivoEstabelecimentoItemEntity>();
            if (t_grupoativo != null)
            {
                t_grupoAtivoEstabelecimento_list = new GrupoAtivoEstabelecimentoItemController().RetriveAll(x => x.grupo_ativo_estabelecimento == t_grupoativo.grupo_ativo_estabelecimento);
            }

            // Example: an establishment in a group of three returns those three ids. One with no
            // group row returns only itself.
            if (t_grupoativo != null && t_grupoAtivoEstabelecimento_list != null && t_grupoAtivoEstabelecimento_list.Count > 0)
            {
                t_grupoAtivoEstabelecimento_list.ForEach(x => t_list_estabelecimento.Add(x.estabelecimento));
            }
            else
            {
                t_list_estabelecimento.Add(a_estabelecimento);
            }

            return t_list_estabelecimento;
        }

        /// <summary>
        /// Called from OnChangedCurrent after the category rules. These flags go straight onto the
        /// detail browser and the base layout's buttons.
        /// </summary>
        private void EnableButtons(OrdemServicoEntity a_entity)
        {
            var isPreliminar = a_entity.situacao == SituacaoOrdemServico.Preliminar;
            // Only a Preliminar OS can be edited: items, save, delete, scanning, printing and
            // address replication all follow that one flag.
            OrdemServicoObjetoServicoViewDetail.enablebuttons = isPreliminar;
            OrdemServicoObjetoServicoViewDetail.enableEditButton = isPreliminar;
            OrdemServicoObjetoServicoViewDetail.NotSetDoubleClick = !isPreliminar;
            // The base layout's save and delete buttons follow the same rule.
            LayoutView.sb_save.Enabled = isPreliminar;
            LayoutView.sb_remove.Enabled = isPreliminar;
            le_equipamento.Enabled = isPreliminar;
            le_etiqueta.Enabled = isPreliminar;
            btn_imprimiretiqueta.Enabled = isPreliminar;
            tp_geral_resumo_pos.Enabled = isPreliminar;
            ck_replicar_endereco_pedido.Enabled = isPreliminar;

            //Replicar Endereco
            if (isPreliminar == false)
            {
                // Clearing the box keeps a closed or scheduled OS from replicating its address.
                ck_replicar_endereco_pedido.Checked = false;
            }
        }

        /// <summary>
        /// Read once at construction, and read again in CarregarConfiguracoes.
        /// </summary>
        private bool UtilizaTabelaDePrecoPorProduto = new ConfiguracoesController().UtilizaTabelaDePrecoPorProduto();
        

        /// <summary>
        /// Creates the controller, the nested address editor and both detail browsers. a_bycontrato
        /// is kept for the read-only choices in CreateComponents and the client rule in
        /// OnChangedCurrent.
        /// </summary>
        public OrdemServicoViewEdit(bool a_bycontrato = false) : base("No caption defined.")
        {
            Controller = new OrdemServicoController();
            EnderecoViewLayout = new Dalnovio.Feature.InformacaoAdicional.EnderecoViewEdit();
            OrdemServicoObjetoServicoViewDetail = new OrdemServicoObjetoServicoViewBrowserEditDetail();
            OrdemServicoViewDetail = new OrdemServicoViewBrowserEditDetail();
            bycontrato = a_bycontrato;
            // Panel buttons are added later, at most once, from OnChangedCurrent.
            AdicionouBotoesPaineis = false;
        }

        /// <summary>
        /// Reads the settings used by the screen in one pass. A controller that is passed in is
        /// reused, otherwise a new one is created.
        /// </summary>
        void CarregarConfiguracoes(ConfiguracoesController ctrl=null)
        {
            if (ctrl == null)
                ctrl = new ConfiguracoesController();
            UtilizaTabelaDePrecoPorProduto = ctrl.UtilizaTabelaDePrecoPorProduto();
            UtilizaGeracaoPreFatura = ctrl.getConfigurationBool(LocacoesConfig.UtilizaGeracaoPreFatura);
            UtilizaPaciente = ctrl.getConfigurationBool(LocacoesConfig.UtilizaPaciente);
            // Set to true on each call.
            PrimeiroCarregamento_CEP = true;
        }

        /// <summary>
        /// Exposes the same controller the constructor created, so the base class works through it.
        /// </summary>
        public override YodaController<OrdemServicoEntity> GetController()
        {
            return Controller;
        }

        /// <summary>
        /// Evaluated on every access, so each panel opens with the current OS's RAs.
        /// </summary>
        List<Guid> RAs => Controller.GetRAs(GetCurrent().ordemservico);

        /// <summary>
        /// The panel blocks this screen until it is closed. The recepção and expedição panels below
        /// work the same way.
        /// </summary>
        void AbrirPainelTriagem()
        {
            new PainelTriagem(RAs).ShowDialog();
        }

        void AbrirPainelRecepcao()
        {
            new PainelRecepcao(RAs).ShowDialog();
        }

        void AbrirPainelExpedicao()
        {
            new PainelExpedicao(RAs).ShowDialog();
        }

        /// <summary>
        /// Generates the NFe with both flags false, then reloads the OS and reruns OnChangedCurrent
        /// so the summary and flags show the new document. The return-NFe handler differs only in
        /// its first flag being true.
        /// </summary>
        private void EventGerarNFe_OnClick(object sender, EventArgs e)
        {
            Controller.GeraDANFE(GetCurrent(), false, false);
            var ordemServicoEntity = Controller.RetriveByID(GetCurrent());
            OnChangedCurrent(ordemServicoEntity);
        }

        /// <summary>
        /// A CTe needs an NFe already generated for the OS and an emitter: the OS establishment,
        /// its default emitter or one the user picks. The NFe choice is then made in
        /// SelecionarNFeParaCTeForm.
        /// </summary>
        private void EventGerarCTe_OnClick(object sender, EventArgs e)
        {
            // Checked first, before any emitter lookup or dialog.
            bool temNFe = Controller.PossuiNFeGerada(GetCurrent());
            if (temNFe == false)
            {
                GUI.AlertMessage("É necessário gerar a NFe");
                return;
            }

            var OS = GetCurrent();
            // sinal is 0 for delivery categories and 1 for pickup categories.
            var sinal = GetSinalByCategoria(OS.OrdemServicoCategoria.tipo);
            Guid Emitente = Guid.Empty;

            var EstabelecimentoController = new EstabelecimentoController();
            // A null series means the establishment does not issue the CTe itself.
            var serie = EstabelecimentoController.SeriePadraoCte(OS.estabelecimento_id);
            // The OS's own establishment issues the CTe when it has a default CTe series.
            // Otherwise its default emitter is used, and failing that the user picks one.
            if (serie == null)
            {
                var respectivoEmitente = EstabelecimentoController.EmitentePadrao(OS.estabelecimento_id);
                if (respectivoEmitente != null)
                {
                    Emitente = respectivoEmitente.emitente;
                }
            }
            else
                Emitente = OS.estabelecimento_id;


            // Still empty when neither the series nor a default emitter supplied one.
            if(Emitente == Guid.Empty)
            {
                var resultado = GUI.QuestionMessage("O estabelecimento da OS não tem série padrão para CTe nem um emitente padrão. Deseja selecionar um emitente diferente do estabelecimento da CTe?");
                if(resultado)
                {
                    // The selection dialog opens with the OS establishment preset and exposes the
                    // choice in EmitenteId.
                    var selectEmitente = new SelectEmitenteViewEdit();
                    Framework.Yoda.YodaLayoutViewDesigner.ConfigureLayoutViewEdit(selectEmitente, YodaViewLayoutMode.Web, new EstabelecimentoLeanEntity { estabelecimento = OS.estabelecimento_id }).ShowModal();
                    if (selectEmitente.EmitenteId == null || selectEmitente.EmitenteId == Guid.Empty)
                    {
                        GUI.AlertMessage("Emitente não foi selecionado");
                        return;
                    }
                    Emitente = selectEmitente.EmitenteId.Value;
                }
                else
                {
                    GUI.AlertMessage("Para poder gerar a CTe edite o cadastro do estabelecimento para ter um emitente padrão");
                    return;
                }
            }

            try
            {
                // The form is disposed once closed. An exception it throws is caught below.
                using (SelecionarNFeParaCTeForm form = new SelecionarNFeParaCTeForm(OS, Controller, sinal, Emitente))
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Shows the inner exception's message when there is one, otherwise the outer
                // message.
                var inner = GetInnerException(ex);
                if (inner != null)
                {
                    GUI.AlertMessage(inner.Message);
                }
                else
                {
                    GUI.AlertMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns only the immediate inner exception, or null when there is none.
        /// </summary>
        private Exception GetInnerException(Exception ex)
        {
            return ex.InnerException;
        }

        /// <summary>
        /// On success the OS is reloaded and the screen recomputed. On failure the controller's
        /// message is shown after the fixed prefix.
        /// </summary>
        private void EventFaturarFreteComRPS_OnClick(object sender, EventArgs e)
        {

            var ret_Atualiza_OrdemServico = Controller.FaturarFreteComRPS(GetCurrent());
            if (ret_Atualiza_OrdemServico.HasError())
            {
                GUI.ErrorMessage("Não foi possível faturar o frete usando RPS/DPS. Mensagem original: " + ret_Atualiza_OrdemServico.Mensagem);
            }
            else
            {
                GUI.InfoMessage("O Faturamento do frete usando RPS/DPS foi realizado com sucesso.");
                OrdemServicoEntity ordemServicoEntity = Controller.RetriveByID(GetCurrent());
                OnChangedCurrent(ordemServicoEntity);
            }
        }

        /// <summary>
        /// Asks the API to create a dispatch order for the current OS, sending its id, its origin
        /// as an integer and the logged user's id. a_reagendar is true only when called from
        /// Reagendar_OnClick.
        /// </summary>
        void CreateOrdemExpedicaoByOrdemServico(bool a_reagendar = false)
        {
            APIResultSet resultSet;

            using (APIController controller = new APIController())
            {
                OrdemExpedicaoNovoByOSAPI t_OrdemExpedicao = new OrdemExpedicaoNovoByOSAPI();
                t_OrdemExpedicao.documento = GetCurrent().ordemservico;
                t_OrdemExpedicao.origem = (int)GetCurrent().origem;
                // usuario takes the session user's Id, while other requests on this screen send
                // the user Codigo.
                t_OrdemExpedicao.usuario = DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
                t_OrdemExpedicao.ordemservicoobjetoservico = "";
                t_OrdemExpedicao.reagendado = a_reagendar;
                // ordemservicoobjetoservico is sent empty. reagendado marks a dispatch order
                // created by a reschedule.
                resultSet = controller.ExecuteAPI(t_OrdemExpedicao);
            }

            // On success the summary is refreshed before the message, so the new order row is
            // already shown.
            if (resultSet.HasError())
            {
                GUI.ErrorMessage(resultSet.Mensagem);
            }
            else
            {
                Refresh_Resumo_PosProcessamento(GetCurrent());
                GUI.InfoMessage("Gerado Ordem Expedição com sucesso!");
            }
        }

        /// <summary>
        /// Rescheduling needs a confirmation first. The button is enabled only where closing is.
        /// </summary>
        private void Reagendar_OnClick(object sender, EventArgs e)
        {
            var pergunta = GUI.QuestionMessage("Tem certeza que gostaria de reagendar?");
            if (pergunta)
            {
                // The category type is read from the OS's category navigation property.
                var categoria = GetCurrent().OrdemServicoCategoria.tipo;
                // Rescheduling a delivery or a delivery swap creates a new dispatch order. Other
                // categories are rescheduled through the controller.
                if (categoria == OrdemServicoCategoria.Entrega || categoria == OrdemServicoCategoria.EntregaTroca)
                {
                    CreateOrdemExpedicaoByOrdemServico(true);
                }
                else
                {
                    // Other categories show the controller's error or a short confirmation,
                    // without reloading the OS.
                    var resultSet = Controller.Reagendar(GetCurrent());
                    if (resultSet.HasError())
                        GUI.ErrorMessage(resultSet.Mensagem);
                    else
                        GUI.InfoMessage("OS Reagendada!");
                }
            }
        }

        private void EventImprimirEtiquetas_OnClick(object sender, EventArgs e)
        {
            ImprimirEtiqueta();
        }

        /// <summary>
        /// The controller prints from the OS id alone.
        /// </summary>
        private void ImprimirEtiqueta()
        {
            var id = GetCurrent().ordemservico;
            Controller.ImprimirEtiqueta(id);
        }

        private void AtualizaRadio(object sender, EventArgs e)
        {
            // Index 0 (Equipamento) shows only the equipment lookup, and index 1 shows only the
            // label lookup. The two share one layout cell.
            le_equipamento.UpdateUI(() => ShowHideControl(le_equipamento, (rd_etiqueta_equipamento.SelectedIndex == 0 ? false : true)));
            le_etiqueta.UpdateUI(() => ShowHideControl(le_etiqueta, (rd_etiqueta_equipamento.SelectedIndex == 1 ? false : true)));
        }

        /// <summary>
        /// Other keys are ignored, so typing in a lookup does not trigger a search until Enter.
        /// </summary>
        private void AtualizaAtivo(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                // Pressing Enter goes through the close-up handler with the key event wrapped as
                // the value. That handler uses the wrapped value to tell typed input from a popup
                // choice.
                AtualizaAtivo(sender, new CloseUpEventArgs(e));
            }
        }

        /// <summary>
        /// Confirms the asset whose serial is in the equipment lookup. It is looked up first in the
        /// loaded list. Otherwise it is searched across the establishment group and checked against
        /// the virtual flag and category. It is then applied to a matching item, and the method
        /// returns true only when an item was updated.
        /// </summary>
        private bool SelecionandoAtivo(CloseUpEventArgs e)
        {
            bool retorno = false;

            // The lookup's data source is the list CarregaListaEquipamentos put there.
            List<BaseAtivoEntity> lista_equipamentos = ((List<BaseAtivoEntity>)le_equipamento.Properties.DataSource);
            // The typed serial is first looked up in the list already loaded. Otherwise the search
            // covers every establishment in the OS's asset group.
            BaseAtivoEntity ativo = lista_equipamentos.Where(x => x.numero_serie == le_equipamento.EditValue.ToString()).FirstOrDefault();
            OrdemServicoEntity OS = GetCurrent();
            // An asset found in the loaded list skips every check below and goes straight to item
            // matching.
            if (ativo == null)
            {
                List<Guid> t_list_estabelecimento = RetornaListagemEstabelecimento(OS.estabelecimento_id);
                string t_serie = le_equipamento.EditValue.ToString();
                // Assets are matched by exact serial, restricted to the group's establishments.
                List<BaseAtivoEntity> t_ativos = new BaseAtivoController().RetriveAll(x => x.numero_serie == t_serie && t_list_estabelecimento.Contains((Guid)x.estabelecimento));

                // When the helper cannot settle on one asset it returns false, and the scan ends
                // here.
                bool resolveu = BaseAtivoLookupExtension.TryResolverAtivoUnico(t_ativos, t_serie, "nos estabelecimentos desta Ordem de Serviço", out ativo);
        if (!resolveu)
                {
                    return false;
                }

                if (ativo == null)
                {
                    GUI.ErrorMessage("Não foi possível localizar o item");
                    return false;
                }
                // Non-virtual OS: deliveries may take an unlisted asset after questions, and
                // pickups reject it.
                if (OS.os_virtual == false)
                {
                    if (GetCurrent().OrdemServicoCategoria.isEntrega())
                    {
                        // On a non-virtual delivery, a unit that is in transport (on the trip) but
                        // was not the one separated can still be used once the user confirms.
                        if (ativo.situacao == SituacaoAtivo.Transporte)
                        {
                            if (GUI.QuestionMessage("O item selecionado não é igual ao que foi separado, mas está na mesma viagem. Gostaria de inserir mesmo assim?") == false)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Candidates are listed units of the same product that are still in
                            // transport.
                            var PossivelEquipamento = lista_equipamentos.Where(x => x.produto == ativo.produto && x.situacao == SituacaoAtivo.Transporte);
                            if (!(PossivelEquipamento.Count() > 0))
                            {
                                GUI.ErrorMessage("Não foi possível localizar separação do item, nem equipamento com mesmo produto que poderia ter sido confundido na entrega.");
                                return false;
                            }
                            else
                            if (GUI.QuestionMessage("Este equipamento não foi o Separado, gostaria de substituir?"))
                            {
                                // Substitution is handled only when exactly one in-transport unit
                                // of the same product could have been confused with this one.
                                if (PossivelEquipamento.Count() == 1)
                                {
                                    BaseAtivoEntity AtivoSubstituido = PossivelEquipamento.FirstOrDefault();
                                    // The replaced unit becomes Disponivel unless it is rented. An
                                    // update error is reported, but the confirmation goes on.
                                    if (AtivoSubstituido.situacao != SituacaoAtivo.Locado)
                                    {
                                        // A rented unit keeps its situation. The update below is
                                        // sent either way.
                                        AtivoSubstituido.situacao = SituacaoAtivo.Disponivel;
                                    }
                                    try
                                    {
                                        APIResultSet t_Atualizacao = new BaseAtivoController().Update(AtivoSubstituido);
                                        if (t_Atualizacao.HasError())
                                        {
                                            GUI.ErrorMessage("Não foi possível atualizar o ativo substituído: " + t_Atualizacao.Mensagem);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        GUI.ErrorMessage("Não foi possível atualizar o ativo substituído");
                                        return false;
                                    }
                                }
                                else
                                {
                                    GUI.ErrorMessage("Não foi tratada a situação de substituição quando existem mais de um produto possível");
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else if (GetCurrent().OrdemServicoCategoria.isRetirada())
                    {
                        // A non-virtual pickup refuses a serial that is not in its loaded list.
                        GUI.AlertMessage("Item não se encontra em nenhuma viagem");
                        return false;
                    }
                }
                else
                {
                    // On a virtual OS only deliveries are checked. Other categories accept the
                    // unlisted asset.
                    if (GetCurrent().OrdemServicoCategoria.isEntrega())
                    {
                        // A virtual delivery rejects units that are rented or in triage. A unit in
                        // transport is rejected when its base object already has a rented service
                        // object.
                        switch (ativo.situacao)
                        {
                            case SituacaoAtivo.Locado:
                                GUI.AlertMessage("Este equipamento está locado");
                                return false;
                            case SituacaoAtivo.Triagem:
                                GUI.AlertMessage("Este equipamento está em Triagem");
                                return false;
                            case SituacaoAtivo.Transporte:
                                if (new AtivoController().ObjetoBaseTemObjetoServicoLocado(ativo.objetoservicobase))
                                {
                                    GUI.AlertMessage("Este equipamento está locado");
                                    return false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }


            OrdemServicoObjetoServicoEntity ososo;
            if (OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Entrega || OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.EntregaTroca || OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.TransferenciaEntrega)
            {
                // For deliveries, the item already holding this asset is preferred. Failing that,
                // an empty item of the same product is used.
                ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == ativo.produto && z.objetoservicobase_id == ativo.objetoservicobase).FirstOrDefault();
                if (ososo == null)
                {
                    ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == ativo.produto && z.objetoservicobase_id == null).FirstOrDefault();
                }
            }
            else if (OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Manutencao)
            {
                // Maintenance first looks for the item that already holds this exact asset.
                ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == ativo.produto && z.objetoservicobase_id == ativo.objetoservicobase).FirstOrDefault();
                if (ososo == null)
                {
                    // For maintenance, the fallback also accepts an item with no asset yet.
                    ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == ativo.produto && (z.objetoservicobase_id == null || z.objetoservicobase_id == ativo.objetoservicobase)).FirstOrDefault();
                }
            }
            else
                ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == ativo.produto && z.objetoservicobase_id == ativo.objetoservicobase).FirstOrDefault();

            // Without an item, the scan boxes are cleared here and false is returned.
            if (ososo == null)
            {
                GUI.AlertMessage("Não existe item disponível para este equipamento");
                LimparCombosDeBipagem(e);
                return retorno;
            }
            else
            {
                // Items marked complementado on a plain delivery cannot receive equipment.
                if (ososo.complementado && OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Entrega)
                {
                    GUI.AlertMessage("Não é possível incluir equipamento para item que será complementado");
                    return false;
                }

                // The item update goes through AplicaAtivoItemOS, the same call the batch
                // confirmation uses.
                var ret_Atualiza_OSOSO = AplicaAtivoItemOS(ativo, ososo);
                if (ret_Atualiza_OSOSO.HasError())
                {
                    GUI.AlertMessage(ret_Atualiza_OSOSO.Mensagem);
                }
                else
                {
                    // The list is reloaded so the unit just confirmed leaves the lookup.
                    CarregaListaEquipamentos(OS, categoria: null);
                    retorno = true;
                }
            }
            return retorno;
        }

        /// <summary>
        /// Builds and sends one item update that records the asset and product on the item. Ids are
        /// sent as strings, and the item's other fields are copied from the existing item.
        /// </summary>
        private static APIResultSet AplicaAtivoItemOS(BaseAtivoEntity ativo, OrdemServicoObjetoServicoEntity osos)
        {
            OrdemServicoObjetoServicoAlterarAPI t_Alteracao = new OrdemServicoObjetoServicoAlterarAPI();
            // Marks the item as confirmed (Sim) with the given asset. valor_frete is sent only
            // when it has a value.
            t_Alteracao.objetoservicobaseARetirar_id = osos.objetoservicobasearetirar_id.ToString();
            t_Alteracao.objetoservicobase_id = ativo.objetoservicobase.ToString();
            t_Alteracao.produto_id = ativo.produto.ToString();
            if (osos.valor_frete.HasValue)
                t_Alteracao.valor_frete = osos.valor_frete.Value;
            t_Alteracao.observacao = osos.observacao;
            t_Alteracao.ordemservicoobjetoservico = osos.ordemservicoobjetoservico.ToString();
            t_Alteracao.ordemservicoobjetoservico_origem = osos.ordemservicoobjetoservico_origem.ToString();
            t_Alteracao.ordemservico_id = osos.ordemservico_id.ToString();
            t_Alteracao.situacao_entregaretirada = SituacaoViagemAtivoBase.Sim;

            APIResultSet resultSet;
            using (APIController controller = new APIController())
            {
                // The API controller is disposed after the single call. Its result set is returned
                // unchanged to the caller.
                resultSet = controller.ExecuteAPI(t_Alteracao);
            }

            return resultSet;
        }

        /// <summary>
        /// Confirms every asset whose dispatch item carries the typed volume number, matching each
        /// one against this OS's items much as SelecionandoAtivo does.
        /// </summary>
        private bool SelecionandoVolume()
        {
            int volume;
            // Labels are volume numbers, so only integers are accepted.
            if (!int.TryParse(le_etiqueta.EditValue.ToString(), out volume))
            {
                GUI.ErrorMessage("Apenas número inteiros são válidos para volume");
                return false;
            }
            OrdemExpedicaoItemController ordemExpedicaoItemController = new OrdemExpedicaoItemController();
            // Every dispatch item with this volume number is applied, whatever its OS. One scan
            // can confirm several units.
            List<OrdemExpedicaoItemEntity> t_EtiquetaList = ordemExpedicaoItemController.RetriveAll(x => x.volume == volume);
            bool valorPreenchido = false;
            if (t_EtiquetaList.Count > 0)
            {
                t_EtiquetaList.ForEach(x =>
                {
                    // The asset is read through the dispatch item's base object. Its product and
                    // base object drive the item match.
                    BaseAtivoEntity baseAtivoEntity = new BaseAtivoController().RetriveOne(y => y.objetoservicobase == x.objetoservicobase);
                    OrdemServicoEntity OS = GetCurrent();
                    OrdemServicoObjetoServicoEntity ososo;
                    // Only Entrega and EntregaTroca fall back to an empty item of the same
                    // product. Other categories need the item holding this exact asset.
                    if (OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Entrega || OS.OrdemServicoCategoria.tipo == OrdemServicoCategoria.EntregaTroca)
                    {
                        ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == baseAtivoEntity.produto && z.objetoservicobase_id == baseAtivoEntity.objetoservicobase).FirstOrDefault();
                        if (ososo == null)
                        {
                            ososo = new OrdemServicoObjetoServicoController().RetriveAll(z => z.ordemservico_id == OS.ordemservico && z.produto_id == baseAtivoEntity.produto && z.objetoservicobase_id == null).FirstOrDefault();
                        }
                    }
                    else
                    {
                        // RetriveOne is used here instead of RetriveAll with FirstOrDefault.
                        ososo = new OrdemServicoObjetoServicoController().RetriveOne(z => z.ordemservico_id == OS.ordemservico && z.produto_id == baseAtivoEntity.produto && z.objetoservicobase_id == baseAtivoEntity.objetoservicobase);
                    }

                    if (ososo != null)
                    {
                        // Unlike AplicaAtivoItemOS, this request sends no valor_frete.
                        OrdemServicoObjetoServicoAlterarAPI t_Alteracao = new OrdemServicoObjetoServicoAlterarAPI();
                        t_Alteracao.objetoservicobaseARetirar_id = ososo.objetoservicobasearetirar_id.ToString();
                        t_Alteracao.objetoservicobase_id = baseAtivoEntity.objetoservicobase.ToString();
                        t_Alteracao.produto_id = baseAtivoEntity.produto.ToString();
                        t_Alteracao.observacao = ososo.observacao;
                        t_Alteracao.ordemservicoobjetoservico = ososo.ordemservicoobjetoservico.ToString();
                        t_Alteracao.ordemservicoobjetoservico_origem = ososo.ordemservicoobjetoservico_origem.ToString();
                        t_Alteracao.ordemservico_id = ososo.ordemservico_id.ToString();
                        t_Alteracao.situacao_entregaretirada = SituacaoViagemAtivoBase.Sim;

                        APIResultSet resultSet;
                        using (APIController controller = new APIController())
                        {
                            resultSet = controller.ExecuteAPI(t_Alteracao);
                        }

                        if (resultSet.HasError())
                        {
                            GUI.AlertMessage(resultSet.Mensagem);
                        }
                        else {
                            valorPreenchido = true;
                        }
                    }
                    else
                    {
                        // A missing item shows an error for that asset, and the loop goes on with
                        // the next one.
                        GUI.ErrorMessage("Não foi possível localizar o item ou o mesmo já se encontra preenchido");
                    }
                });
            }
            else
            {
                GUI.ErrorMessage("Não foi possível localizar o item");
                return false;
            }
            // True if at least one unit of the volume was applied. Errors on the other units are
            // shown one at a time.
            return valorPreenchido;
        }

        /// <summary>
        /// Shared by both lookups. It gets the value into the editor, routes to SelecionandoVolume
        /// or SelecionandoAtivo by control name, and finally clears both scan boxes.
        /// </summary>
        private void AtualizaAtivo(object sender, CloseUpEventArgs e)
        {
            // A value from a real popup close is copied into the editor, and a cancelled close is
            // ignored. Enter-key calls skip this and use the text already typed.
            if (e.Value != null && e.Value.GetType() != typeof(KeyEventArgs))
            {
                if (e.CloseMode == PopupCloseMode.Cancel)
                    return;
                (sender as GridLookUpEdit).EditValue = e.Value;
            }

            var searchLookUpEdit = sender as GridLookUpEdit;
            // An empty editor warns only when the call came from the Enter key. An empty popup
            // close stays silent.
            if (searchLookUpEdit.EditValue == null || searchLookUpEdit.EditValue.ToString() == string.Empty)
            {
                if (e.Value != null && e.Value.GetType() == typeof(KeyEventArgs))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
            }
            else
            {
                // The label lookup is identified by the control name "volume" given when it was
                // created.
                if (searchLookUpEdit.Name == "volume")
                {
                    if (SelecionandoVolume() == false)
                    {
                        LimparCombosDeBipagem(e);
                        return;
                    }
                }
                else
                {
                    if (SelecionandoAtivo(e) == false)
                    {
                        LimparCombosDeBipagem(e);
                        return;
                    }
                }
                // The scan boxes are cleared after every attempt, so the next scan starts empty.
                LimparCombosDeBipagem(e);
                // The item browser is refreshed only after a successful scan.
                tp_ordemservicoobjetoservico.UpdateUI(() => { OrdemServicoObjetoServicoViewDetail.Refresh(); });
            }
        }

        /// <summary>
        /// Clearing e.Value as well keeps the popup from writing the chosen row back into the
        /// editor as it closes.
        /// </summary>
        private void LimparCombosDeBipagem(CloseUpEventArgs e)
        {
            le_equipamento.EditValue = null;
            le_etiqueta.EditValue = null;
            e.Value = null;
        }

        /// <summary>
        /// Shows the OS through the controller. The button needs a saved OS.
        /// </summary>
        private void EventVisualizarOS_OnClick(object sender, EventArgs e)
        {
            Controller.VisualizarOS(GetCurrent());
        }

        /// <summary>
        /// Creates, after confirmation, a RetiradaTroca OS linked to the current one through the
        /// API. The current OS is not reloaded afterwards.
        /// </summary>
        private void GerarRetirada(object sender, EventArgs e)
        {
            var pergunta = GUI.QuestionMessage("Gostaria de Gerar uma OS de Retirada - Troca?");
            if (pergunta)
            {
                APIResultSet resultSet;
                // The new OS id is chosen here, so the copied address can point to it before the
                // request is sent.
                Guid? os_id = Guid.NewGuid();
                using (APIController controller = new APIController())
                {
                    OrdemServicoNovoAPI t_OrdemServico = new OrdemServicoNovoAPI();
                    // The new OS is a RetiradaTroca linked to this one, with the same deal,
                    // client, type, operation, period and address. The address gets fresh ids for
                    // the new OS.
                    t_OrdemServico.os_categoria = new OrdemServicoCategoriaController().RetriveOne(x => x.tipo == OrdemServicoCategoria.RetiradaTroca).os_categoria.ToString();
                    t_OrdemServico.ordemservico = os_id.ToString();
                    t_OrdemServico.id_negocio = this.GetCurrent().negocio_id.ToString();
                    t_OrdemServico.data = GetCurrent().data_criacao;
                    t_OrdemServico.situacao = 0;
                    t_OrdemServico.id_tipo = this.GetCurrent().tipoordemservico_id.ToString();
                    t_OrdemServico.origem = 2;
                    t_OrdemServico.id_estabelecimento = GetCurrent().estabelecimento_id.ToString();
                    t_OrdemServico.id_cliente = GetCurrent().cliente_id.ToString();
                    t_OrdemServico.id_negocio = GetCurrent().negocio_id.ToString();
                    t_OrdemServico.id_operacao = GetCurrent().operacaoordemservico_id.ToString();
                    // The address is converted to its API form and then given the new OS id and a
                    // new address id, so the original address record stays with the current OS.
                    t_OrdemServico.endereco = GetCurrent().Endereco.ParserToEnderecoAPI();
                    t_OrdemServico.endereco.idordemservico = os_id;
                    t_OrdemServico.endereco.id = Guid.NewGuid();
                    t_OrdemServico.ordemservicovinculada = GetCurrent().ordemservico.ToString();
                    t_OrdemServico.os_retirada = true;
                    t_OrdemServico.periodo = GetCurrent().periodo;

                    resultSet = controller.ExecuteAPI(t_OrdemServico);
                }
                if (resultSet.HasError())
                {
                    GUI.ErrorMessage(resultSet.Mensagem);
                }
                else
                {
                    GUI.InfoMessage("Gerado OS de 'Retirada - Troca' com sucesso!");
                }
            }
        }

        /// <summary>
        /// Loads the summary rows of the given OS, sorts them and rebinds the grid.
        /// </summary>
        private void Refresh_Resumo_PosProcessamento(OrdemServicoEntity ordemServicoEntity)
        {
            // Nothing is loaded while the Resumo page is hidden. Opening that page triggers the
            // same refresh through SelectedPageChanged.
            if (grid_resumo != null && tp_geral_resumo_pos.PageVisible == true)
            {
                // Reads ResumoOSEntity rows through a repository opened with a_view true.
                var resumoOSController = new YodaRepository<ResumoOSEntity>(a_view: true);

                // Rows are fetched for this OS ordered by documentogerado, then sorted again
                // below.
                List<ResumoOSEntity> grid_resumo_list = resumoOSController.RetriveAll(x => x.ordemservico == ordemServicoEntity.ordemservico, x => x.documentogerado);

                // Sort order of the summary grid: by document type, then rows still offering
                // "Gerar" before the others, then by number read as a long (a non-numeric number
                // such as "Pendente" becomes long.MaxValue, so it sorts last), and cancelled rows
                // after the others that tie with them. For example, numbers "12", "3" and
                // "Pendente" come out as 3, 12, Pendente.
                grid_resumo_list = grid_resumo_list.OrderBy(x => x.documentogerado).
                    ThenBy(x => x.acoes == "Gerar" ? 0 : 1).
                    ThenBy(x => 
                        {
                            long t_num;
                            return long.TryParse(x.numero, out t_num) ? t_num : long.MaxValue;
                        }).
                    ThenBy(x => x.situacao == "Cancelado" ? 1 : 0).ToList();

                grid_resumo.UpdateUI(() => { 
                    // The data source is set to null before the new list is assigned so the grid
                    // rebinds, even when the new list holds the same rows.
                    grid_resumo.DataSource = null;
                    grid_resumo.DataSource = grid_resumo_list;
                    grid_resumo.Refresh();
                });
            }
        }

        /// <summary>
        /// Asks the question built from question, then starts the executable with the id followed
        /// by parametros while a loading form is shown. Returns the user's answer, whatever the
        /// process did.
        /// </summary>
        private bool Executar_linhadecomando(string path, Guid id, string parametros, string question)
        {
            // Example: question Emitir a NFe gives the prompt Gostaria de Emitir a NFe ?
            var pergunta = GUI.QuestionMessage("Gostaria de "+question+" ?");
            if (pergunta)
            {
                Dalnovio.Common.Utils.Carregando frm = new Common.Utils.Carregando();
                frm.Show();
                // String concatenation turns the Guid into its standard hyphenated text, so the
                // argument line starts with it.
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(path, id + parametros);
                // Waits up to 12 seconds (12000 ms) for the external tool, then kills it if it is
                // still running.
                if (!p.WaitForExit(12000))
                {
                    if (!p.HasExited)
                    {
                        p.Kill();
                    }
                }
                // The loading form closes once the process has exited or been killed.
                frm.Close();
            }
            return pergunta;
        }

        /// <summary>
        /// Only reloads the OS and recomputes the screen.
        /// </summary>
        private void EventVisualizaDANFE_OnClick(object sender, EventArgs e)
        {
            OrdemServicoEntity OrdemServico = Controller.RetriveByID(GetCurrent());
            OnChangedCurrent(OrdemServico);
        }

        /// <summary>
        /// Builds the main layout, then adds the address layout to its tab and the summary layout
        /// to the Resumo tab, and finally lets the base class finish.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            // 14 rows, one for each GetRow() below. The equipment and label lookups share columns
            // 5–8, and AtualizaRadio shows one at a time.
            LayoutViewEdit.AddRows(14);
            // Each NewItem gets the control, a start column and a span. Every row covers twelve
            // columns, for example 1+4, 5+4 and 9+4 in this first row.
            LayoutViewEdit.GetRow()
                .NewItem(btn_visualizar, 1, 4, 1)
                .BackToRow()
                .NewItem(btn_reagendar, 5, 4, 1)
                .BackToRow()
                .NewItem(btn_encerrar, 9, 4, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_estabelecimento, 1, 4, 1).SetItemText("Estabelecimento", true)
                .BackToRow()
                .NewItem(te_estabelecimento, 5, 4, 1)
                .BackToRow()
                .NewItem(le_os_categoria, 9, 4, 1).SetItemText("Categoria", true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_codigo, 1, 4, 1).SetItemText("Código", true)
                .BackToRow()
                .NewItem(le_negocio, 5, 4, 1).SetItemText("Pedido", true)
                .BackToRow()
                .NewItem(le_tipoordemservico, 9, 4, 1).SetItemText("Tipo", true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(de_data, 1, 3, 1).SetItemText("Data", true)
                .BackToRow()
                .NewItem(de_datainiciocobranca, 4, 3, 1).SetItemText("Data Início Cobrança", true)
                .BackToRow()
                .NewItem(cb_periodo, 7, 3, 1).SetItemText("Período da Retirada", true)
                .BackToRow()
                .NewItem(ce_frete, 10, 3, 1).SetItemText("Frete", true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_cliente, 1, 4, 1).SetItemText("Responsável Financeiro", true)
                .BackToRow()
                .NewItem(te_cliente, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_paciente, 1, 4, 1).SetItemText("Paciente", true)
                .BackToRow()
                .NewItem(te_paciente, 5, 8, 1)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()
                .NewItem(me_observacoes, 1, 12, 1).SetItemText("Observação", true)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()

                .NewItem(rd_etiqueta_equipamento, 1, 4, 1).SetItemText("Confirmação de Entrega/Retirada", true)
                .BackToRow()
                .NewItem(le_equipamento, 5, 4, 1)
                .BackToRow()
                .NewItem(le_etiqueta, 5, 4, 1)
                .BackToRow()

                .NewItem(btn_imprimiretiqueta, 9, 4, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(tc_ordemservicoobjetoservico, 1, 12)

                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(ck_endereco_confirmado, 1, 6, 1).SetItemText("Endereço confirmado?", true)
                .BackToRow()
                .NewItem(ck_os_virtual, 7, 6, 1).SetItemText("OS sem Viagem?", true)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()
                .NewItem(ck_replicar_endereco_pedido, 1, 6, 1).SetItemText("Replicar endereço para o pedido/contrato", true)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()
                .NewItem(ck_troca_manutencao, 1, 6, 1).SetItemText("Troca para manutenção?", true)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()
                .NewItem(ck_manutencao_gerar_avaria, 1, 6, 1).SetItemText("Gera Avaria?", true)
                .BackToRow()

                .BackToLayoutControl()

                .GetRow()
                .NewItem(tc_endereco, 1, 12)
                .BackToRow()

                .BackToLayoutControl()
                .Build();

            // Needs EnderecoViewLayout.CreateComponents, called from CreateComponents, to have
            // run.
            tp_detalhe_endereco.Controls.Add(EnderecoViewLayout.GetLayout().Layout);

            // Builds the one-row summary layout inside the Resumo page.
            GetLayoutGeralResumo_PosProcessamento();

            // The base layout step runs after this view's rows are defined.
            base.GetLayout();

            return LayoutViewEdit;
        }

        /// <summary>
        /// Returns Retorno for delivery categories, Remessa for pickup categories and an empty
        /// caption for any other.
        /// </summary>
        private string captionBtnNfe(OrdemServicoCategoriaEntity a_entity)
        {
            if (a_entity.tipo == OrdemServicoCategoria.Entrega || a_entity.tipo == OrdemServicoCategoria.EntregaTroca || a_entity.tipo == OrdemServicoCategoria.TransferenciaEntrega)
            {
                return "Gerar NFe de Retorno";
            }
            else if (a_entity.tipo == OrdemServicoCategoria.Retirada || a_entity.tipo == OrdemServicoCategoria.RetiradaTroca || a_entity.tipo == OrdemServicoCategoria.TransferenciaRetirada)
            {
                return "Gerar NFe de Remessa";
            }
            else
                return "";
        }

        /// <summary>
        /// Same as EventGerarNFe_OnClick, but with the first GeraDANFE flag true.
        /// </summary>
        private void EventGerarNFeDevolucao_OnClick(object sender, ItemClickEventArgs e)
        {
            Controller.GeraDANFE(GetCurrent(), true, false);
            var ordemServicoEntity = Controller.RetriveByID(GetCurrent());
            OnChangedCurrent(ordemServicoEntity);
        }

        private void EventAssociarNFeRetirada_OnClick(object sender, ItemClickEventArgs e)
        {
            OrdemServicoEntity t_Entity = GetCurrent();
            // A null entity, or one without a key, cannot be linked to an NFe.
            if (t_Entity == null || t_Entity.KeyIsNull())
            {
                GUI.AlertMessage("É preciso salvar a Ordem de Serviço antes de associar uma NFe.");
                return;
            }
            
            try
            {
                using (AssociarNFeRetiradaForm t_AssociarNFeRetiradaForm = new AssociarNFeRetiradaForm(t_Entity))
                {
                    t_AssociarNFeRetiradaForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                GUI.AlertMessage(ex.Message);
                return;
            }

            // The summary is refreshed whether or not anything was associated.
            Refresh_Resumo_PosProcessamento(t_Entity);
        }

        /// <summary>
        /// Passes the number of zero-freight equipment items of the current OS to validar and
        /// returns its answer.
        /// </summary>
        private bool ValidarAntesDeGerarFatura(Func<Int32, Boolean> validar)
        {
            // Counts equipment with zero freight. The caller's predicate decides whether to go on.
            var equipamentosQueNaoSeraoFaturadosDevidoAFrete = Controller.Equipamentos(GetCurrent().ordemservico).Where(equip => equip.frete == Decimal.Zero).Count();

            return validar(equipamentosQueNaoSeraoFaturadosDevidoAFrete);
        }

        private string MsgGerarFaturaSemOsEquipamentos(Int32 qtdSemFrete)
        {
            // Example: 1 gives "Há 1 equipamento sem frete. Este equipamento não entrará na
            // fatura…", and 3 gives "Há 3 equipamentos sem frete. Nenhum deles entrará na…".
            return "Há " + qtdSemFrete.ToString() + " equipamento" + (qtdSemFrete > 1 ? "s" : "") + " sem frete. " +
                   (qtdSemFrete > 1 ? "Nenhum deles" : "Este equipamento não") +
                   " entrará na " + fatura + ". Deseja gerá-la mesmo assim?";
        }

        /// <summary>
        /// One row with the grid spanning all twelve columns. The layout is kept in
        /// LayoutGeralResumo_Pos.
        /// </summary>
        private void GetLayoutGeralResumo_PosProcessamento()
        {
            LayoutGeralResumo_Pos = new TableLayoutControlDesigner(1, true);
            LayoutGeralResumo_Pos.GetRow()
                .NewItem(grid_resumo, 1, 12, 1)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            tp_geral_resumo_pos.Controls.Add(LayoutGeralResumo_Pos.Layout);
        }

        /// <summary>
        /// Each string names an entity property. Lookups bind to the navigation properties, and the
        /// address editor binds to Endereco through this view.
        /// </summary>
        public override void Bind(OrdemServicoEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(te_codigo, "numero");
            BindTo(de_data, "data_criacao");
            BindTo(de_datainiciocobranca, "inicio_fim_cobranca");
            BindTo(ClienteLookup, "Cliente");
            BindTo(PacienteLookup, "Paciente");
            BindTo(EstabelecimentoLookup, "Estabelecimento");
            BindTo(TipoOrdemServicoLookup, "TipoOrdemServico");
            BindTo(me_observacoes, "observacao");
            BindTo(OperacaoOrdemServicoLookup, "OperacaoOrdemServico");
            BindTo(NegocioLookup, "Negocio");
            EnderecoViewLayout.Bind(this, "Endereco");
            BindTo(OrdemServicoCategoriaLookup, "OrdemServicoCategoria");
            BindTo(cb_periodo, "periodo");
            BindTo(ce_frete, "frete");
            BindTo(ck_endereco_confirmado, "endereco_confirmado");
            BindTo(ck_os_virtual, "os_virtual");
            BindTo(ck_troca_manutencao, "troca_manutencao");
            BindTo(ck_manutencao_gerar_avaria, "gera_avaria");
        }

        /// <summary>
        /// Returns the OS's deal id, or Guid.Empty when it has none. Current is read without a null
        /// check, so callers check it first, as SetNegocioIfNull does.
        /// </summary>
        protected System.Guid GetDocumento()
        {
            return Current.negocio_id ?? Guid.Empty;
        }

        /// <summary>
        /// Skips the query when a deal is already cached, no entity is current, or the OS has no
        /// deal.
        /// </summary>
        private void SetNegocioIfNull()
        {
            if (Negocio == null && Current != null && GetDocumento() != Guid.Empty)
                Negocio = new NegocioController().GetNegocio(GetDocumento(), new[] { "numero" });
        }

        /// <summary>
        /// After the base step, loads the deal, category and OS type for the entity just set. The
        /// category field is what AdicionarBotoesPaineis later reads.
        /// </summary>
        protected override void AfterSetCurrent()
        {
            base.AfterSetCurrent();
            SetNegocioIfNull();
            Categoria = new OrdemServicoCategoriaController().RetriveOne(cat => cat.os_categoria == Current.os_categoria);
            TipoOS = new YodaController<TipoOrdemServicoEntity>().RetriveOne(tp => tp.tipoordemservico == Current.tipoordemservico_id);
        }

        /// <summary>
        /// Passes three entries to the item browser's panel buttons, one of them non-null for
        /// deliveries and two for other categories, then marks the buttons added.
        /// </summary>
        protected void AdicionarBotoesPaineis()
        {
            // Delivery gets only the expedition panel. Every other category gets reception and
            // triage. The null entries are passed on unchanged.
            OrdemServicoObjetoServicoViewDetail.AddBtnPaineisRA(new BarButtonItem []
            {
                Categoria.isEntrega() ? YodaUtilPopupMenu.NewItem(
                "BtnPainelExpedicao",
                "Painel de Expedição",
                SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel(),
                (a, b) => { AbrirPainelExpedicao(); },
                null) : null,
                Categoria.isEntrega() ? null : 
                YodaUtilPopupMenu.NewItem(
                "BtnPainelRecepcao",
                "Painel de Recepção",
                SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel(),
                (a, b) => { AbrirPainelRecepcao(); },
                null),
                Categoria.isEntrega() ? null :
                YodaUtilPopupMenu.NewItem(
                "BtnPainelTriagem",
                "Painel de Triagem",
                SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel(),
                (a, b) => { AbrirPainelTriagem(); },
                null)
            }.ToList());
            AdicionouBotoesPaineis = true;
        }

        /// <summary>
        /// False without a category or for non-pickups. Otherwise the negocio service decides from
        /// the OS id.
        /// </summary>
        protected bool OSdeRetiradaTransferenciaFiliais() =>
                        Categoria != null && Categoria.isRetirada() &&
                        NegocioSrv.OSdePedidoDeTransferencia(Current.ordemservico);

        /// <summary>
        /// Maps categories to the invoice sign: deliveries 0, pickups 1. Any other category falls
        /// back to 0.
        /// </summary>
        private int GetSinalByCategoria(OrdemServicoCategoria categoria)
        {
            switch (categoria)
            {
                case OrdemServicoCategoria.Entrega:
                case OrdemServicoCategoria.EntregaTroca:
                case OrdemServicoCategoria.TransferenciaEntrega:
                    return 0;
                case OrdemServicoCategoria.Retirada:
                case OrdemServicoCategoria.RetiradaTroca:
                case OrdemServicoCategoria.TransferenciaRetirada:
                    return 1;
                default:
                    return 0;
            }
        }

        #region Registrar e desregistrar eventos
        /// <summary>
        /// Adds the registration and unregistration steps, and attaches the discard-on-close check
        /// to the main form's closing event.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            // Client changes and CEP edits are hooked only when their controls exist.
            SetRegisterEvent(() =>
            {
                if (ClienteLookup != null)
                {
                    ClienteLookup.RegisterEventOnChanged(this.EventClienteOnChanged);
                }

                if (EnderecoViewLayout.te_cep != null)
                {
                    EnderecoViewLayout.te_cep.Properties.EditValueChanged += Cep_OnChange;
                }
            });
            // Unregistering calls the general UnregisterEvents and then clears the client lookup's
            // handlers.
            SetUnregisterEvent(() =>
            {
                UnregisterEvents();
                ClienteLookup.ClearEvents();
            });

            // On close, a saved Preliminar OS with no items and no equipment is offered for
            // deletion. One already deleted through the screen is skipped.
            LayoutView.MainForm.FormClosing += (object sender, FormClosingEventArgs e) =>
            {
                if (GetCurrent().KeyIsNull() || OrdemServicoExcluida)
                    return;
                if (GetCurrent().situacao != SituacaoOrdemServico.Preliminar)
                    return;

                Guid OrdemServico = GetCurrent().ordemservico;

                // Each controller is disposed after its count.
                using (OrdemServicoObjetoServicoController objHistorico = new OrdemServicoObjetoServicoController())
                    if (objHistorico.RetriveAll(x => x.ordemservico_id == OrdemServico).Count > 0)
                        return;

                using (OrdemServicoItemController objItens = new OrdemServicoItemController())
                    if (objItens.RetriveAll(x => x.ordemservico == OrdemServico).Count > 0)
                        return;

                if (!Dalnovio.Common.Utils.GUI.QuestionMessage("A Ordem de Serviço não possui equipamentos nem itens e será descartada. Deseja descartá-la?"))
                    return;

                // A failed delete only shows the message. The closing is not cancelled.
                var result = Controller.Delete(GetCurrent());
                if (result.HasError())
                    GUI.ErrorMessage(result.Mensagem);
                else
                    OrdemServicoDescartada = true;
            };
        }

        /// <summary>
        /// Public so the opener can tell the OS is gone. Set after a discard on close or a delete
        /// through the screen.
        /// </summary>
        public bool OrdemServicoDescartada { get; private set; }
        /// <summary>
        /// Set only by the delete action, so the closing check does not try to delete again.
        /// </summary>
        private bool OrdemServicoExcluida { get; set; }

        /// <summary>
        /// Per-product freight: when the OS has a delivery price table, an eight-digit CEP selects
        /// a table item. That item's id goes to the detail browser, and the controller recomputes
        /// the OS freight from it.
        /// </summary>
        private void Cep_OnChange(object sender, EventArgs e)
        {
            // The handler acts only with per-product pricing and a delivery price table on the OS.
            if (UtilizaTabelaDePrecoPorProduto && GetCurrent().id_tabela_preco_de_entrega != null && GetCurrent().id_tabela_preco_de_entrega != Guid.Empty && GetCurrent().id_tabela_preco_de_entrega != null)
            {
                using (var tabelaPrecoDeEntregaItemController = new TabelaPrecoDeEntregaItemController())
                {
                    // The price lookup only runs for a complete 8-digit CEP.
                    if (EnderecoViewLayout.te_cep.Text.OnlyNumbers().Length != 8)
                        return;
                    // The CEP is reduced to its digits, so 12345-678 and 12345678 look up the same
                    // item.
                    var result = tabelaPrecoDeEntregaItemController.RetornaItemTabela(EnderecoViewLayout.te_cep.Text.OnlyNumbers(), GetCurrent().id_tabela_preco_de_entrega.Value);
                    if (result != null && result.id != Guid.Empty)
                    {
                        // The detail browser keeps the table item's id in ItemFrete.
                        OrdemServicoObjetoServicoViewDetail.ItemFrete = result.id;
                        // The freight is recomputed only when an establishment is selected.
                        if (EstabelecimentoLookup.GetCurrent() != null)
                        {
                            var resultSet = Controller.AtualizaValorFretePorProduto(this.Current, result.id);
                            if (resultSet.HasError())
                            {
                                GUI.ErrorMessage(resultSet.Mensagem);
                            }
                            else
                            {
                                try
                                {
                                    // The controller returns the new freight as an
                                    // invariant-culture decimal in Mensagem. Text that does not
                                    // parse leaves the field unchanged.
                                    var valorFrete = Convert.ToDecimal(resultSet.Mensagem, System.Globalization.CultureInfo.InvariantCulture);
                                    ce_frete.UpdateUI(() => { ce_frete.EditValue = valorFrete; });
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the client lookup changes. An empty choice is ignored.
        /// </summary>
        private void EventClienteOnChanged(ClienteSimpleEntity a_entity)
        {
            if (a_entity == null || a_entity.id == Guid.Empty)
                return;

            // Only Preliminar or Agendada OS check the client. Other situations accept any client.
            if (GetCurrent().situacao == SituacaoOrdemServico.Preliminar || GetCurrent().situacao == SituacaoOrdemServico.Agendada)
            {
                // On an open OS, a client with no rented assets is rejected and the lookup is
                // cleared.
                var AtivosLocados = new AtivoController().RetriveAll(x => x.detentor_id == a_entity.id && x.situacao == SituacaoHistoricoAtivo.Locado);
                // Example: a client with zero rented assets gets the alert, and the lookup is
                // emptied.
                if (AtivosLocados.Count == 0)
                {
                    GUI.AlertMessage("Este cliente não tem equipamentos alugados conosco");
                    le_cliente.EditValue = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads the pre-invoice setting each time it is called, which happens once when the menu
        /// item is built.
        /// </summary>
        private string CaptionBtnGerarFaturaFrete()
        {
            var config = new ConfiguracoesController();
            var UtilizaGeracaoPreFatura = config.getConfigurationBool(LocacoesConfig.UtilizaGeracaoPreFatura);
            if (UtilizaGeracaoPreFatura)
                return "Gerar Pré-fatura";
            else
                return "Gerar Fatura";
        }

        private OrdemServicoEntity OS_Editada()
        {
            // Works on a shallow copy that takes unsaved freight and observation values from the
            // editors, so billing uses what is on screen without touching Current.
            OrdemServicoEntity OS = GetCurrent().ShallowCopyEntity();

            new List<Tuple<string, object>> {
                Tuple.Create("frete", ce_frete.EditValue),
                Tuple.Create("observacao", me_observacoes.EditValue)
            }.ForEach(t =>
            {
                // A null editor value keeps the copy's value, and an equal value is not set again.
                // Example: frete 0 on the entity and 150 in the editor gives a copy with 150.
                if (t.Item2 != null && !t.Item2.Equals(OS.GetPropertyValue(t.Item1)))
                    OS.SetPropertyValue(t.Item1, t.Item2);
            });

            return OS; 
        }

        /// <summary>
        /// Bills the freight of the OS as shown on screen, after checking who runs the trip and
        /// that the freight is positive.
        /// </summary>
        private void GeraFaturaFrete(object sender, ItemClickEventArgs e)
        {
            // Freight billing needs a trip run by the establishment, and freight greater than
            // zero.
            bool OSdeCategoriaDeTrocaOuVenda = Controller.PossuiViagemDeTipoEstabelecimento(GetCurrent().ordemservico);
            if (!OSdeCategoriaDeTrocaOuVenda)
            {
                GUI.ErrorMessage(string.Join(" ", "A OS não pode gerar Pré-fatura.", "\nA viagem está assinalada para ser realizada pelo cliente, então não é permitido gerar cobrança de transporte."));
                return;
            }

            // OS_Editada builds a new copy on each call, here and again for the request below.
            if (OS_Editada().frete <= 0)
            {
                GUI.ErrorMessage(string.Join(" ", "A OS não pode gerar Pré-fatura.",
                                 "\nO valor de frete deve ser informado quando a viagem for realizada pelo estabelecimento."));
                return;
            }

            // The billing request also receives the on-screen copy, not Current.
            APIResultSet result = Controller.GerarFatura(OS_Editada());
            // Only the code "ERRO" counts as a failure here.
            if (result.Codigo == "ERRO")
                GUI.ErrorMessage(result.Mensagem);
            else
                GUI.InfoMessage("A fatura foi registrada com sucesso.");
        }

        /// <summary>
        /// Retorna uma string contendo "pré-fatura" ou "fatura" de acordo com a configuração do software.
        /// </summary>
        /// <returns></returns>
        private string _fatura()
        {
            // Example: with the setting on, the text is pré-fatura, otherwise fatura.
            var config = new ConfiguracoesController();
            var UtilizaGeracaoPreFatura = config.getConfigurationBool(LocacoesConfig.UtilizaGeracaoPreFatura);
            return (UtilizaGeracaoPreFatura ? "pré-" : "") + "fatura";
        }

        #region Inicializar lookups

        public override string GetCaption()
        {
            return "Ordem de Serviço";
        }

        /// <summary>
        /// Creates the lookups over the editors from CreateComponents. The type, deal and category
        /// lookups have no companion text box.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
       
            EstabelecimentoLookup = new EstabelecimentoLeanViewLookup(this, le_estabelecimento, te_estabelecimento);
            ClienteLookup = new ClienteSimpleViewLookup(this, le_cliente, te_cliente);
            PacienteLookup = new PessoaFisicaViewLookup(this, le_paciente, te_paciente);
            TipoOrdemServicoLookup = new TipoOrdemServicoViewLookup(this, le_tipoordemservico, null);
            OperacaoOrdemServicoLookup = new OperacaoOrdemServicoViewLookup(this, le_operacaoordemservico, te_operacaoordemservico);
            NegocioLookup = new NegocioViewLookup(this, le_negocio, null);
            OrdemServicoCategoriaLookup = new OrdemServicoCategoriaViewLookup(this, le_os_categoria, null);
        }
        #endregion Inicializar lookups

        #region Registrar eventos padrão
        /// <summary>
        /// Adds the establishment-change handler, sets up the address editor's lookups and events,
        /// and listens to the virtual check box.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();

            // The registered handler is empty, so establishment changes have no effect here.
            EstabelecimentoLookup.RegisterEventOnChanged(EventEstabelecimentoOnChanged);

            // The address editor's lookups and default events are set up as part of this view's
            // default events.
            EnderecoViewLayout.ConfigureLookups();
            EnderecoViewLayout.RegisterDefaultEvents();

            // EventOsVirtual_OnCheckChanged confirms switching a pickup to virtual.
            ck_os_virtual.CheckedChanged += EventOsVirtual_OnCheckChanged;
        }

        /// <summary>
        /// Acts only when the box is ticked on an OS stored as non-virtual whose category
        /// description is RETIRADA.
        /// </summary>
        private void EventOsVirtual_OnCheckChanged(object sender, EventArgs e)
        {
            if (ck_os_virtual.Checked && GetCurrent().os_virtual == false && GetCurrent().os_categoria_descricao == "RETIRADA")
            {
                if (!GUI.QuestionMessage("Ao modificar a Ordem de Serviço para virtual a ordem de Triagem será cancelada, tem certeza que deseja continuar? "))
                {
                    // Reverting the box raises CheckedChanged again, but with Checked false the
                    // condition above fails, so the question is not repeated.
                    ck_os_virtual.Checked = !ck_os_virtual.Checked;
                }
                else
                {
                    // Once confirmed, the box is locked until OnChangedCurrent recomputes it.
                    ck_os_virtual.UpdateUI(() => ck_os_virtual.Enabled = false);
                }
            }
        }

        private void EventEstabelecimentoOnChanged(EstabelecimentoLeanEntity a_entity)
        {
        }

        #endregion Registrar eventos padrão

        #region Detalhar

        /// <summary>
        /// Tab pages created in CreateComponents. The Equipamentos and linked-OS pages host the
        /// detail browsers registered in RegisterDetails.
        /// </summary>
        XtraTabPage tp_detalhe_endereco { get; set; }
        XtraTabPage tp_ordemretiradasgeradas { get; set; }
        XtraTabPage tp_ordemservicoobjetoservico { get; set; }
        XtraTabPage tp_geral_resumo_pos { get; set; }
        

        /// <summary>
        /// Both browsers are created in the constructor.
        /// </summary>
        private OrdemServicoViewBrowserEditDetail OrdemServicoViewDetail { get; set; }
        private OrdemServicoObjetoServicoViewBrowserEditDetail OrdemServicoObjetoServicoViewDetail { get; set; }

        #endregion Detalhar

        #region Geral Pos-Processamento

        //Layout
        private TableLayoutControlDesigner LayoutGeralResumo_Pos { get; set; }
        /// <summary>
        /// Summary grid and its view, created in CreateComponents. The view's DataSource is read
        /// back in OnChangedCurrent.
        /// </summary>
        private GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }
        private GridColumn documentogerado { get; set; }
        private GridColumn numero { get; set; }
        private GridColumn situacao { get; set; }
        private GridColumn acoes { get; set; }

        #endregion Geral Pos-Processamento

        #region Registrar Dependentes e Constraints
        /// <summary>
        /// One tab control holds the address page. The other holds the equipment, linked-OS and
        /// Resumo pages.
        /// </summary>
        XtraTabControl tc_endereco { get; set; }
        XtraTabControl tc_ordemservicoobjetoservico { get; set; }
        /// <summary>
        /// Attaches the linked-OS browser and the item browser to their tab pages, after the base
        /// details.
        /// </summary>
        public override void RegisterDetails(OrdemServicoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            base.RegisterDetail(tp_ordemretiradasgeradas, OrdemServicoViewDetail);
            base.RegisterDetail(tp_ordemservicoobjetoservico, OrdemServicoObjetoServicoViewDetail);
            // Registers tp_ordemretiradasgeradas a second time for swap and transfer deliveries.
            if (Categoria != null && new OrdemServicoCategoria[] {OrdemServicoCategoria.EntregaTroca, OrdemServicoCategoria.TransferenciaEntrega}.Contains(Categoria.tipo))
                base.RegisterDetail(tp_ordemretiradasgeradas, OrdemServicoViewDetail);
        }

        /// <summary>
        /// Limits both detail browsers to the current OS. The constraint values are lambdas, so
        /// they read GetCurrent each time the browsers query.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            OrdemServicoObjetoServicoEntity t_entity = new OrdemServicoObjetoServicoEntity();
            OrdemServicoObjetoServicoViewDetail.PushConstraint(nameof(t_entity.ordemservico_id), () => { return GetCurrent().ordemservico; });
            // Runs after detail edits. Recomputes the header freight as the sum of item freights
            // when per-product pricing is on.
            OrdemServicoObjetoServicoViewDetail.atualizadetails = () =>
            {
                AtualizaTotalFrete();
                // Always reports OK, so detail edits never fail because of this step.
                return new APIResultSet { Codigo = "OK" };
            };

            OrdemServicoEntity t_entity_ordemSecundario = new OrdemServicoEntity();
            // The linked-OS browser shows OS whose ordemservicovinculada is the current OS id,
            // such as those created by GerarRetirada.
            OrdemServicoViewDetail.PushConstraint(nameof(t_entity_ordemSecundario.ordemservicovinculada), () => { return GetCurrent().ordemservico; });
            
            
        }

        /// <summary>
        /// Recomputes the OS freight only with per-product pricing and once the freight editor
        /// exists.
        /// </summary>
        void AtualizaTotalFrete()
        {
            if (UtilizaTabelaDePrecoPorProduto)
            {
                if (ce_frete != null)
                {
                    Guid t_proposta = GetCurrent().ordemservico;
                    ce_frete.UpdateUI(() =>
                    {
                        List<OrdemServicoObjetoServicoEntity> t_objetos = new OrdemServicoObjetoServicoController().
                            RetriveAll(x => x.ordemservico_id == t_proposta);

                        // Sum over nullable decimals skips nulls. Example: item freights 10, null
                        // and 5.5 give 15.5.
                        if (t_objetos != null && t_objetos.Count > 0)
                        {
                            // With no items, the freight field keeps its previous value.
                            ce_frete.EditValue = t_objetos.Sum(x => x.valor_frete);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Registers one request per save rule: insert, after insert, update, after update and
        /// delete.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            //On Default
            RegisterRequestEvent((a_sender) => Controller.Insert(a_sender as OrdemServicoEntity), YodaViewAutoSaveRule.Insert);

            //On Change Values
            RegisterRequestEvent((a_sender) =>
            {
                // The reloaded OS must exist. Otherwise the step reports ERRO with a not-found
                // message.
                APIResultSet result = new APIResultSet();
                OrdemServicoEntity OrdemServicoRetrieved = Controller.RetriveByID(GetCurrent());
                if (OrdemServicoRetrieved == null)
                {
                    result.Codigo = "ERRO";
                    result.Mensagem = "Registro não encontrado";
                    return result;
                }

                // After a change, only the server-assigned number is copied back and rebound. The
                // other fields are left as they are.
                GetCurrent().numero = OrdemServicoRetrieved.numero; 
                // Invoke runs the rebinding on the thread that owns the code box.
                te_codigo.Invoke(new MethodInvoker(delegate { ParserFrom(te_codigo); })); //atualiza apenas o número

                result.Codigo = "OK";
                return result;
            }, YodaViewAutoSaveRule.AfterInsert);

            //On Save
            RegisterRequestEvent((a_sender) =>
            {
                // The freight check runs only with per-product pricing and for an OS not from a
                // transfer deal.
                if (UtilizaTabelaDePrecoPorProduto && !NegocioSrv.OSdePedidoDeTransferencia(GetCurrent().ordemservico))
                {
                    OrdemServicoEntity t_OS = a_sender as OrdemServicoEntity;
                    using (OrdemServicoObjetoServicoController t_controller = new OrdemServicoObjetoServicoController())
                    {
                        List<OrdemServicoObjetoServicoEntity> t_osososList = t_controller.RetriveAll(x => x.ordemservico_id == t_OS.ordemservico);
                        if (t_osososList.Count > 0)
                        {
                            // Items with null or non-positive freight need confirmation before
                            // saving. Transfer-deal OS are exempt.
                            if (t_osososList.Exists(x => x.valor_frete == null || x.valor_frete <= 0))
                            {
                                if (!GUI.QuestionMessage("Existem itens sem o valor do frete. Gostaria de continuar?"))
                                {
                                    // Returning ERRO here stops before Controller.Update, so
                                    // nothing is saved.
                                    return new APIResultSet { Codigo = "ERRO", Mensagem = "Operação abortada" };
                                }
                            }
                        }
                    }
                }

                // The save goes to Controller.Update with the sender entity.
                return Controller.Update(a_sender as OrdemServicoEntity);
            }, YodaViewAutoSaveRule.Update);

            //On Undo, nada a fazer

            //On Refresh
            RegisterRequestEvent((a_sender) => 
                {
                    Controller.RetriveByID(GetCurrent());
                    return new APIResultSet() { Codigo = "OK" };
                }, YodaViewAutoSaveRule.AfterUpdate);

            //On Delete
            RegisterRequestEvent((a_sender) => 
                {
                    // Both flags are set only when the delete succeeded.
                    APIResultSet t_EXCLUIR = Controller.Delete(a_sender as OrdemServicoEntity);
                    if (!t_EXCLUIR.HasError())
                    {
                        OrdemServicoExcluida = true;
                        OrdemServicoDescartada = true;
                    }
                    return t_EXCLUIR;
                }, YodaViewAutoSaveRule.Delete);
        }
        #endregion Registrar Dependentes e Constraints

        #region Validar
        /// <summary>
        /// Adds required-field rules for every action except delete. Each Push names the control to
        /// mark, a predicate that is true when the value is invalid, and the message. Example: an
        /// OS with no estabelecimento_id fails the first rule.
        /// </summary>
        public override YodaValidator<OrdemServicoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(le_estabelecimento, x => x.estabelecimento_id == null || x.estabelecimento_id == Guid.Empty, "O Estabelecimento é obrigatório");
                validator.Push(le_cliente, x => x.cliente_id == null || x.cliente_id == Guid.Empty, "O Responsável Financeiro é obrigatório");
                validator.Push(le_tipoordemservico, x => x.tipoordemservico_id == null || x.tipoordemservico_id == Guid.Empty, "O Tipo é obrigatório");
                validator.Push(le_os_categoria, x => x.os_categoria == null || x.os_categoria == Guid.Empty, "A Categoria é obrigatória");
                // Maintenance OS need an observation.
                validator.Push(me_observacoes, x => GetCurrent().OrdemServicoCategoria.tipo == OrdemServicoCategoria.Manutencao && (x.observacao == String.Empty || x.observacao == null), "A Observação é obrigatória quando o serviço é de manutenção");
                validator.Push(de_data, x => x.data_criacao == null, "A data é obrigatória");
                validator.Push(de_datainiciocobranca, x => x.inicio_fim_cobranca == null, "A data de início/cobrança é obrigatória");
            }
            return validator;
        }
        #endregion Validar
    }
}
