/*
 * Edit form for a NegocioEntity record, whose lookup change handlers keep dependent lookups,
 * fields and the record's e-mail rows consistent with each other. Choosing an establishment
 * constrains the area lookup. Choosing an area constrains the area-state and client lookups,
 * clears the client and sets the contract and authorization fields. Choosing a client shows its
 * alert text, warns about default or blocking, and rewrites the record's financial-responsible
 * e-mail rows before refreshing the e-mail detail grid. All handlers read and write the same
 * record through GetCurrent(), and configuration goes through one lazily created controller.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.ModalidadeDePagamento;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.OrdemServico;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.ContatosEmailsEntity;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Backing field for ConfigController(); it stays null until the first configuration read.
        /// </summary>
        ConfiguracoesController _configCtrl;

        private PanelControl panel_itens;
        private PanelControl panel_itemMontagem;
        private PanelControl panel_emails;

        private NegocioController Controller { get; set; }
        private OrdemServicoController ControllerOS { get; set; }

        /// <summary>
        /// Expression-bodied, so every access builds a new ContratoService; the same holds for
        /// NegocioSrv and ClienteSrv below.
        /// </summary>
        Contrato.ContratoService ContratoSrv => new Contrato.ContratoService();

        NegocioService NegocioSrv => new NegocioService();

        Participante.ClienteService ClienteSrv => new ClienteService();

        /// <summary>
        /// Creates the configuration controller on first use and returns that same instance on
        /// every later call.
        /// </summary>
        private ConfiguracoesController ConfigController()
        {
            if (_configCtrl == null)
                _configCtrl = new ConfiguracoesController();
            return _configCtrl;
        }

        /// <summary>
        /// Not cached: each read goes back to the configuration controller, so it reflects the
        /// setting at the moment of the read.
        /// </summary>
        private bool UtilizaTabelaDePrecoPorProduto { get => ConfigController().UtilizaTabelaDePrecoPorProduto(); }

        /// <summary>
        /// Returns the current record's proposal option id for filtering items, with Guid.Empty
        /// treated as no filter. A missing Proposta or a null id gives null, Guid.Empty gives null,
        /// and any other Guid comes back unchanged.
        /// </summary>
        private Guid? ObterPropostaParaFiltroItens()
        {
            Guid? propostaopcao = this.GetCurrent().Proposta?.propostaopcao;
            // The assignment inside the conditional only changes the local, so this branch simply
            // yields null.
            return (propostaopcao != null && propostaopcao == Guid.Empty) ? propostaopcao = null : propostaopcao;
        }

        #region Lookup

        EstabelecimentoViewLookup EstabelecimentoLookup { get; set; }
        EstabelecimentoViewLookup EstabelecimentoSolicitanteLookup { get; set; }
        AreaNegocioViewLookup AreaNegocioLookup { get; set; }
        AreaNegocioEstadoViewLookup AreaNegocioEstadoLookup { get; set; }
        ClienteViewLookup ClienteLookup { get; set; }
        TabelaDePrecoViewLookup TabelaDePrecoLookup { get; set; }
        ProjetoViewLookup ProjetoLookup { get; set; }
        PessoaFisicaViewLookup PessoaFisicaLookup { get; set; }
        VendedorViewLookup VendedorLookup { get; set; }
        TabelaPrecoDeEntregaViewLookup TabelaPrecoDeEntregaLookup { get; set; }

        FormaPagamentoViewLookup FormaPagamentoLookup { get; set; }
        ModeloContratoViewLookup ModeloContratoLookup { get; set; }
        ModalidadeDePagamentoViewLookup ModalidadeDePagamentoLookup { get; set; }

        TabelaPrecoCategoriaViewLookup TabelaPrecoCategoriaLookup { get; set; }

        /// <summary>
        /// Runs when the area lookup changes and resets everything that depends on the area. That
        /// covers the state lookup, the client filter, the contract type, the reference day, the
        /// client selection, the summary, the title-per-period flag and the authorization checkbox.
        /// </summary>
        private void EventAreaNegocioOnChanged(AreaNegocioEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                var _areaNegocioEstadoEntity = new AreaNegocioEstadoEntity();
                AreaNegocioEstadoLookup.ClearConstraints();
                // The operation value is passed as a delegate, so it is read whenever the lookup
                // calls it rather than at push time.
                AreaNegocioEstadoLookup.PushConstraint(nameof(_areaNegocioEstadoEntity.negociooperacao), delegate () { return a_entity.proposta_operacao; }, true);
                AreaNegocioEstadoLookup.Refresh();

                // The client lookup stays disabled once the order has been processed.
                le_cliente.Enabled = !PedidoProcessado;

                // Financial-responsibility takes precedence over equipment transfer, and both
                // filter clients by the current document. When neither flag is set, the client
                // lookup keeps whatever conditions it already had.
                if (a_entity.estabelecimento_responsavel_financeiro)
                {
                    ClienteLookup.ClearConditions();
                    ClienteLookup.PushCondition(ClienteSrv.ConditionClientesFiliaisEstabelecimento(GetCurrent().documento));
                    ClienteLookup.Refresh();
                }
                else if (a_entity.usa_transf_equipamento)
                {
                    ClienteLookup.ClearConditions();
                    ClienteLookup.PushCondition(ClienteSrv.ConditionClientesFiliais(GetCurrent().documento));
                    ClienteLookup.Refresh();
                }

                // The area is taken from the lookup's own current row, not from a_entity, so the
                // record holds the lookup's instance.
                GetCurrent().AreaNegocio = AreaNegocioLookup.DataSource.GetCurrent();

                if (GetCurrent().AreaNegocio != null)
                {
                    // TipoNegocioPadrao reads the record's own tiponegociopedido, so the combo
                    // gets back the type already on the record. The contract-model text is enabled
                    // only for Fixo.
                    cb_tipoValor.EditValue = TipoNegocioPadrao;
                    te_modelocontrato.Enabled = TipoNegocioPadrao == TipoNegocioPedido.Fixo;

                    // The reference day is copied from the area only for Fixo records whose day is
                    // still 0, so a day the user already entered is kept.
                    if (GetCurrent().tiponegociopedido == TipoNegocioPedido.Fixo && GetCurrent().diainicioreferencia == 0)
                        se_dia_inicio_referencia.EditValue = GetCurrent().AreaNegocio.diainicioreferencia;
                }

                HabilitaCampos(a_entity);

                // The client is cleared on every area change, because a client picked under the
                // previous area's filter may no longer match the new one.
                GetCurrent().Cliente = new ClienteEntity();
                GetCurrent().id_cliente = null;
                te_cliente.Text = "";

                RefreshResumo(GetCurrent());

                ck_gerar_titulo_periodo.UpdateUI(() =>
                {
                    // Whether titles are generated per period is derived from the area's contract
                    // model, and the checkbox is set through UpdateUI.
                    ck_gerar_titulo_periodo.Checked = Controller.RetornaGeraTituloPeriodo(a_entity.modelocontrato);
                });

                // Autorizado and Pendente lock the checkbox: Autorizado forces it unchecked and
                // Pendente forces it checked. NãoDefinido unlocks it and defaults it to the area's
                // usa_entrega_parcial. Any other value leaves the checkbox as it was.
                if (ck_autorizacao_pendente != null &&
                    a_entity != null &&
                    (a_entity.formaautorizacao == Dalnovio.Feature.AreaNegocio.FormaAutorizacao.Autorizado ||
                    a_entity.formaautorizacao == Dalnovio.Feature.AreaNegocio.FormaAutorizacao.Pendente))
                {
                    ck_autorizacao_pendente.Enabled = false;
                    if (a_entity.formaautorizacao == Dalnovio.Feature.AreaNegocio.FormaAutorizacao.Autorizado)
                    {
                        ck_autorizacao_pendente.Checked = false;
                    }
                    else if (a_entity.formaautorizacao == Dalnovio.Feature.AreaNegocio.FormaAutorizacao.Pendente)
                    {
                        ck_autorizacao_pendente.Checked = true;
                    }
                }
                else if (ck_autorizacao_pendente != null &&
                    a_entity != null &&
                    a_entity.formaautorizacao == Dalnovio.Feature.AreaNegocio.FormaAutorizacao.NãoDefinido)
                {
                    ck_autorizacao_pendente.Enabled = true;
                    ck_autorizacao_pendente.Checked = a_entity.usa_entrega_parcial;
                }
            }
            else
            {
                // When the area key is empty, only the state selection is cleared, and the rest of
                // the form is left untouched.
                this.le_areanegocioestado.EditValue = null;
            }
        }

        /// <summary>
        /// When the key is set, the area lookup is filtered to this establishment; when it is
        /// empty, the area is cleared instead. In both cases the establishment id is written to the
        /// record, even when it is empty.
        /// </summary>
        private void EventEstabelecimentoOnChanged(EstabelecimentoEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                AreaNegocioEntity areaNegocioEntity = new AreaNegocioEntity();
                AreaNegocioLookup.ClearConstraints();
                AreaNegocioLookup.PushConstraint(nameof(areaNegocioEntity.id_estabelecimento), delegate () { return a_entity.estabelecimento; }, true);
                AreaNegocioLookup.Refresh();
            }
            else
            {
                this.le_areanegocio.EditValue = null;
            }

            GetCurrent().id_estabelecimento = a_entity.estabelecimento;
        }

        /// <summary>
        /// Guid overload: it only filters the area lookup. It never clears the area and never
        /// writes to the record.
        /// </summary>
        private void EventEstabelecimentoOnChanged(Guid a_id)
        {
            if (a_id != Guid.Empty)
            {
                AreaNegocioEntity areaNegocioEntity = new AreaNegocioEntity();
                AreaNegocioLookup.ClearConstraints();
                AreaNegocioLookup.PushConstraint(nameof(areaNegocioEntity.id_estabelecimento), delegate () { return a_id; }, true);
                AreaNegocioLookup.Refresh();
            }
        }

        /// <summary>
        /// Runs when the client changes. The blocking setting is re-read on every call, so a
        /// configuration change takes effect on the next selection.
        /// </summary>
        private void EventClienteOnChanged(ClienteEntity a_entity)
        {
            bloquearInadimplente = ConfigController().getConfigurationBool(LocacoesConfig.BloquearNovosPedidosParaInadimplentes);

            // ShowHideControl gets true when there is no alert text and false when the client has
            // a message to show.
            if (a_entity == null || a_entity?.mensagem_de_alerta == null)
            {
                te_mensagem_de_alerta.Text = null;
                ShowHideControl(te_mensagem_de_alerta, true);
            }
            else
            {
                te_mensagem_de_alerta.Text = a_entity?.mensagem_de_alerta;
                ShowHideControl(te_mensagem_de_alerta, false);
            }

            if (a_entity != null)
            {
                GetCurrent().id_cliente = a_entity.id;
                GetCurrent().Cliente = a_entity;
                // The e-mail rows are synced before the default and blocking checks, so they are
                // rewritten even for a client that triggers an alert.
                SyncEmailResponsavelFinanceiro(a_entity);

                // Suggestions run only for an unblocked client when blocking is off or the client
                // is not in default. For example, with blocking on and the client Inadimplente, no
                // suggestion is made, an alert is shown and ClienteInadimplente becomes true.
                if ((a_entity.situacaopagamento != Dalnovio.Feature.Participante.SituacaoPagamento.Inadimplente && bloquearInadimplente || !bloquearInadimplente) && a_entity.bloqueado == false)
                {
                    this.EventCliente_Sugere_OnChanged(a_entity);
                }

                if (a_entity.situacaopagamento == Dalnovio.Feature.Participante.SituacaoPagamento.Inadimplente && bloquearInadimplente)
                {
                    GUI.AlertMessage("Cliente em situação de inadimplência.");

                    // This method only ever sets the flag to true; nothing here clears it when a
                    // later client is fine.
                    ClienteInadimplente = true;
                }

                // Checked on its own, so a blocked client that is also in default gets both
                // alerts.
                if (a_entity.bloqueado)
                {
                    GUI.AlertMessage("O Cliente selecionado está bloqueado.");
                }
            }
        }

        /// <summary>
        /// Makes the record's responsible e-mail rows match the client's addresses. It first
        /// deletes responsible rows whose address is no longer on the client, then updates a
        /// matching row or inserts a new one for each address. For example, a responsible row "A@x"
        /// with client addresses ["a@x", "b@x"] keeps and updates A@x and inserts b@x.
        /// </summary>
        private void SyncEmailResponsavelFinanceiro(ClienteEntity a_entity)
        {
            var current = GetCurrent();
            // Rows are keyed by documento, so nothing is done until the record has a non-empty
            // document.
            if (current == null || current.documento == Guid.Empty)
                return;

            var documento = current.documento;
            var emailRepo = new YodaRepository<EmailNegocioEntity>(false);

            var existentes = emailRepo.RetriveAll(x => x.documento == documento && x.responsavel, null, false);
            // A null client gives an empty list, which deletes every responsible row. The insert
            // loop then never runs, so a_entity is not dereferenced.
            var emailsFinanceiro = a_entity == null
                ? new List<string>()
                : GetEmailsContatos(a_entity.id, a_entity.email, false);

            if (existentes != null)
            {
                // Address matching ignores case, so "A@X" and "a@x" count as the same address.
                foreach (var responsavel in existentes)
                {
                    if (emailsFinanceiro.Any(x => string.Equals(x, responsavel.email, StringComparison.OrdinalIgnoreCase)))
                        continue;

                    new EmailNegocioController().Delete(responsavel);
                }
            }

            // All rows of the document are loaded, not only responsible ones, so an existing plain
            // row with the same address is promoted instead of being duplicated.
            var todosEmails = emailRepo.RetriveAll(x => x.documento == documento, null, false);
            foreach (var email in emailsFinanceiro)
            {
                var registro = todosEmails.FirstOrDefault(x => string.Equals(x.email, email, StringComparison.OrdinalIgnoreCase));
                if (registro != null)
                {
                    registro.responsavel = true;
                    registro.nome = a_entity.nome;
                    registro.cpf = a_entity.cpf;
                    new EmailNegocioController().Update(registro);
                }
                else
                {
                    // New rows get a fresh Guid key and type Normal, and they carry the client's
                    // name and CPF.
                    new EmailNegocioController().Insert(new EmailNegocioEntity
                    {
                        emailnegocio = Guid.NewGuid(),
                        documento = documento,
                        email = email,
                        nome = a_entity.nome,
                        cpf = a_entity.cpf,
                        responsavel = true,
                        tipo_contato = TipoContatoEmail.Normal
                    });
                }
            }

            RefreshEmailViewDetail(current);
        }

        private List<string> GetEmailsContatos(Guid? a_pessoa_id, string a_email_principal, bool a_somente_recebe_pedido)
        {
            var emails = new List<string> { a_email_principal };

            // Contacts are looked up only for a non-empty person id; otherwise the main address is
            // the only candidate.
            if (a_pessoa_id != null && a_pessoa_id != Guid.Empty)
            {
                var contatos = a_somente_recebe_pedido
                    ? new ContatosEmailsController().RetriveAll(x => x.pessoa_id == a_pessoa_id && x.recebe_pedido, null, false)
                    : new ContatosEmailsController().RetriveAll(x => x.pessoa_id == a_pessoa_id, null, false);

                emails.AddRange(contatos.Select(x => x.email));
            }

            return emails
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.Trim())
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Points the e-mail detail grid at the record's document and reloads it. This happens only
        /// when the detail exists and the document is set. The tab is enabled only while the order
        /// is unprocessed.
        /// </summary>
        private void RefreshEmailViewDetail(NegocioEntity current)
        {
            if (EmailViewDetail != null && current.documento != Guid.Empty)
            {
                EmailViewDetail.documento = current.documento;

                if (tp_emails != null)
                {
                    tp_emails.PageEnabled = !PedidoProcessado;
                }

                EmailViewDetail.Refresh();
            }
        }

        /// <summary>
        /// Validates the record with the BeforeUpdate rules. Every message is joined, one per line,
        /// into a single alert, and any error returns false. SelecionarAbaEmailsSeNecessario runs
        /// before the alert is shown.
        /// </summary>
        private bool valida()
        {
            var validator = GetValidator(YodaViewAutoSaveRule.BeforeUpdate);
            var result = validator.Validate(GetCurrent(), false);

            if (result.Errors.Count > 0)
            {
                SelecionarAbaEmailsSeNecessario();
                string t_erro = "";
                result.Errors.ForEach(x => t_erro += x.Message + "\n");
                GUI.AlertMessage(t_erro);
                return false;
            }

            return true;
        }

        #endregion

        #region DEVEXPRESS

        #region Devexpress Controls

        /// <summary>
        /// Editors bound to the record's fields, declared as properties. Lookup editors (le_) are
        /// generally paired with a read-only text editor (te_) for the same field.
        /// </summary>
        private SearchLookUpEdit le_estabelecimento { get; set; }

        private SearchLookUpEdit le_estabelecimentosolicitante { get; set; }

        private SearchLookUpEdit le_tabela_preco_categoria { get; set; }

        private SearchLookUpEdit le_vendedor { get; set; }

        private TextEdit te_estabelecimento { get; set; }

        private TextEdit te_estabelecimentosolicitante { get; set; }

        private TextEdit te_projeto { get; set; }

        private TextEdit te_nome_obra { get; set; }

        private SearchLookUpEdit le_areanegocio { get; set; }

        private TextEdit te_areanegocio { get; set; }

        private SearchLookUpEdit le_areanegocioestado { get; set; }

        private SearchLookUpEdit le_cliente { get; set; }

        private SearchLookUpEdit le_tabela_de_preco { get; set; }

        private TextEdit te_cliente { get; set; }

        private TextEdit te_numero { get; set; }

        private TextEdit te_contrato { get; set; }

        private TextEdit te_tabela_de_preco { get; set; }

        private SimpleButton sb_cria_versao { get; set; }

        private TableLayoutControlDesigner LayoutGeralComplemento { get; set; }

        private XtraTabPage tp_complemento { get; set; }

        private MemoEdit me_complemento { get; set; }

        private TextEdit te_imagem_complemento { get; set; }

        private SimpleButton btn_imagem_complemento_colar { get; set; }

        private SimpleButton btn_imagem_complemento_adicionar { get; set; }

        private SimpleButton btn_imagem_complemento_remover { get; set; }

        private TextEdit te_arquivo_proposta { get; set; }

        private SimpleButton btn_arquivo_proposta_adicionar { get; set; }

        private SimpleButton btn_arquivo_proposta_remover { get; set; }

        private DateEdit de_inicio { get; set; }

        private DateEdit de_conclusao { get; set; }

        private DateEdit de_datadeentrega { get; set; }

        private DateEdit de_datavencimento { get; set; }

        private DateEdit de_validade { get; set; }

        private CalcEdit ce_valorestimado { get; set; }

        private CalcEdit ce_percentual { get; set; }

        private CalcEdit ce_comissao { get; set; }

        private CalcEdit ce_desconto { get; set; }

        private XtraTabControl tc_geral { get; set; }

        private XtraTabControl tc_detalhe { get; set; }

        private TextEdit te_mensagem_de_alerta { get; set; }

        private SearchLookUpEdit le_pessoafisica { get; set; }

        private SearchLookUpEdit le_projeto { get; set; }

        private TextEdit te_pessoafisica { get; set; }

        private TextEdit te_vendedor { get; set; }

        private TextEdit te_pessoafisica_mensagem_de_alerta { get; set; }

        private SimpleButton btn_processar { get; set; }

        private SimpleButton btn_ficha_informacao { get; set; }

        private SimpleButton btn_gerar_revisao { get; set; }

        private SimpleButton btn_imprimir_proposta { get; set; }

        private SimpleButton btn_aplicar_desconto { get; set; }

        private CheckEdit ce_processa_primeira_renovacao { get; set; }

        private CheckEdit ce_processa_primeira_locacao { get; set; }

        private SimpleButton btn_cancelar { get; set; }

        private CheckEdit ck_os_virtual { get; set; }
        private CheckEdit ck_autorizacao_pendente { get; set; }

        private CheckEdit ck_itens_variaveis { get; set; }

        private CheckEdit ck_imprimir_produtos { get; set; }

        private CheckEdit ck_gerar_titulo_periodo { get; set; }

        private ComboBoxEdit cb_versao { get; set; }

        private XtraTabPage tp_emails { get; set; }

        private SpinEdit se_prazo_locacao { get; set; }

        #endregion

        #region Resumo

        /// <summary>
        /// Summary tab, with a picture, a label and an action button for each of product, client,
        /// patient and project, plus freight lookup by CEP and the totals.
        /// </summary>
        XtraTabPage tp_geral_resumo { get; set; }
        TableLayoutControlDesigner LayoutGeralResumo { get; set; }

        PictureEdit pe_produto { get; set; }
        LabelControl lc_produto { get; set; }
        SimpleButton bt_produtoadd { get; set; }

        PictureEdit pe_cliente { get; set; }
        LabelControl lc_cliente { get; set; }
        SimpleButton bt_clientesearch { get; set; }

        PictureEdit pe_paciente { get; set; }
        LabelControl lc_paciente { get; set; }
        SimpleButton bt_pacientesearch { get; set; }

        PictureEdit pe_projeto { get; set; }
        LabelControl lc_projeto { get; set; }
        SimpleButton bt_projetosearch { get; set; }

        SimpleButton bt_consultafrete { get; set; }
        TextEdit te_cepconsultafrete { get; set; }

        LabelControl te_Totalizador { get; set; }



        LabelControl lc_desconto { get; set; }

        #endregion

        #region Resumo Pos Venda

        XtraTabPage tp_geral_resumo_pos { get; set; }
        TableLayoutControlDesigner LayoutGeralResumo_Pos { get; set; }

        /// <summary>
        /// Post-sale summary grid, with columns for the generated document, number, situation and
        /// actions.
        /// </summary>
        GridControl grid_resumo { get; set; }
        GridView view_resumo { get; set; }
        GridColumn documentogerado { get; set; }
        GridColumn numero { get; set; }
        GridColumn situacao { get; set; }
        GridColumn acoes { get; set; }

        #endregion

        #region DadosGerais

        XtraTabPage tp_geral_dadosgerais { get; set; }

        TableLayoutControlDesigner LayoutGeralDadosGerais { get; set; }

        /// <summary>
        /// General-data tab editors: return deadline, period, delivery price and notes, contract
        /// type, reference day, payment form, contract model and payment modality.
        /// </summary>
        DateEdit de_prazo_minimo_devolucao { get; set; }

        XtraTabControl tc_followup { get; set; }

        ComboBoxEdit cb_periodo { get; set; }

        CalcEdit ce_valordeentrega { get; set; }

        MemoEdit me_observacaodeentrega { get; set; }

        SearchLookUpEdit le_tabela_preco_de_entrega { get; set; }

        TextEdit te_tabela_preco_de_entrega { get; set; }

        ComboBoxEdit cb_tipoValor { get; set; }

        SpinEdit se_dia_inicio_referencia { get; set; }

        SearchLookUpEdit le_formapagamentoprimeiralocacao { get; set; }

        TextEdit te_formapagamentoprimeiralocacao { get; set; }

        SearchLookUpEdit le_modelocontrato { get; set; }

        TextEdit te_modelocontrato { get; set; }

        SearchLookUpEdit le_modalidadedepagamento { get; set; }
        #endregion

        #region Itens

        /// <summary>
        /// Detail tabs and their embedded detail views for items, assembly items, follow-up,
        /// project stages, e-mails, delivery and billing addresses, and installments.
        /// </summary>
        XtraTabPage tp_detalhe_item { get; set; }

        XtraTabPage tp_detalhe_itemMontagem { get; set; }

        private Followup.FollowupViewBrowserEditDetail FollowupViewDetail { get; set; }

        private EtapaProjetoViewBrowserEditDetail EtapaProjetoViewDetail { get; set; }


        /// <summary>
        /// Updated by RefreshEmailViewDetail and SyncEmailResponsavelFinanceiro whenever the client
        /// or document changes.
        /// </summary>
        NegocioEmailsViewBrowserEditDetail EmailViewDetail { get; set; }
        bool emailsDetailConfigurado { get; set; }




        PropostaItemViewBrowserEditDetail ItemViewDetail { get; set; }

        PedidoItemMontagemViewBrowserEditDetail ItemMontagemViewDetail { get; set; }

        XtraTabControl tc_endereco_entrega { get; set; }

        XtraTabPage tp_detalhe_endereco_entrega { get; set; }

        XtraTabPage tp_etapas_projeto { get; set; }

        EnderecoViewEdit EnderecoEntregaViewLayout { get; set; }

        XtraTabControl tc_endereco_cobranca { get; set; }

        XtraTabPage tp_detalhe_endereco_cobranca { get; set; }

        EnderecoViewEdit EnderecoCobrancaViewLayout { get; set; }

        PedidoItemParcelaViewBrowserEditDetail ParcelaViewBrowserEditDetail { get; set; }

        XtraTabPage tp_parcelas { get; set; }


        #endregion

        #endregion

        /// <summary>
        /// Yields the current record's tiponegociopedido, or null when it is unset.
        /// </summary>
        private TipoNegocioPedido? TipoNegocioPadrao { get => GetCurrent().tiponegociopedido; }
    }
}
