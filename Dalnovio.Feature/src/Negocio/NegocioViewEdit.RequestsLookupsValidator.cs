/*
 * Wires the order screen into the save cycle, lookups, validation and e-mail tab.
 * RegisterRequestsActions attaches one handler to each save stage: before update, insert, after
 * insert, update, after update and delete. The insert and update handlers reload stored data and
 * refresh the summary. The after-insert and after-update handlers copy the stored numero and
 * numero_contrato back into the editors. ConfigureLookups creates the lookup fields, and
 * RegisterDefaultEvents then subscribes to them, so it relies on lookups being configured first.
 * GetValidator adds rules for every stage except Delete, and the e-mail helpers keep the tab
 * caption in step with the e-mail count.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.ModalidadeDePagamento;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {
        #region Register Actions

        public override void RegisterRequestsActions()
        {
            //Action OnBeforeSave
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => {
                 // Group items are checked first and any error is returned at once, so the
                 // required-e-mail check only runs when the items pass.
                 var retWithError = ValidarItensDoGrupoAntesDeSalvar();
                 if(retWithError.HasError()) return retWithError;
                 return ValidarEmailObrigatorioAntesDeSalvar();
             }), YodaViewAutoSaveRule.BeforeUpdate);

            //actions
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => {
                //Insert
                var ret = Controller.Insert(a_sender as NegocioEntity);
                // These stay null unless the address on screen has a uf. In that case the freshly
                // reloaded proposal address is kept as is.
                EnderecoEntity cobranca = null;
                EnderecoEntity entrega = null;
                //verifica se foi alterado o endereco de cobranca
                if (GetCurrent().Proposta.EnderecoCobranca.uf != null) cobranca = GetCurrent().Proposta.EnderecoCobranca;
                //verifica se foi alterado o endereco de entrega
                if (GetCurrent().Proposta.EnderecoEntrega.uf != null) entrega = GetCurrent().Proposta.EnderecoEntrega;

                //Reload
                using (var controller = new PropostaController())
                {
                    var current = GetCurrent();
                    // Reloading the proposal by documento replaces the in-memory Proposta,
                    // including both addresses, which is why they were captured just above.
                    GetCurrent().Proposta = controller.RetriveOne(x => x.documento == current.documento);
                }

                // Puts back the addresses the user filled in, so the reload does not discard edits
                // that were not yet persisted.
                if(cobranca != null)GetCurrent().Proposta.EnderecoCobranca = cobranca;
                if(entrega != null) GetCurrent().Proposta.EnderecoEntrega = entrega;

                // The summary is rebuilt from the entity that was just inserted. The insert
                // result, not this refresh, decides success.
                RefreshResumo(a_sender as NegocioEntity);

                return ret;
            }), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => {
                // Reads the stored record to obtain the numero and numero_contrato it holds, which
                // the screen copy may not have yet.
                var ret = Controller.RetriveByID(GetCurrent());

                // With no stored record the stage fails with an error result and the editors are
                // left untouched.
                if (ret == null)
                    return new APIResultSet { Codigo = "ERRO", Mensagem = "Registro não encontrado" };

                GetCurrent().numero = ret.numero;
                GetCurrent().numero_contrato = ret.numero_contrato;

                // Both values are pushed into their editors through UpdateUI after being set on
                // the current entity.
                te_numero.UpdateUI(() => {
                    base.ParserFrom(te_numero);
                });

                te_numero.UpdateUI(() => {
                    base.ParserFrom(te_contrato);
                });

                // btn_processar is enabled only after a successful insert reload.
                btn_processar.UpdateUI(() => {
                    btn_processar.Enabled = true;
                });

                // An empty documento means the record has no key yet, so there is nothing to sync
                // the financial contact's e-mail against.
                if (GetCurrent().documento != Guid.Empty)
                {
                    SyncEmailResponsavelFinanceiro(GetCurrent().Cliente);
                }

                return new APIResultSet { Codigo = "OK" };
            }), YodaViewAutoSaveRule.AfterInsert);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => {
                // While the summary is being refreshed, an update request returns an empty result
                // without saving.
                if (RefreshingResumo)
                    return new APIResultSet();

                // The freight check only applies when prices come per product and the order is not
                // a transfer order.
                if (UtilizaTabelaDePrecoPorProduto && !NegocioSrv.PedidoDeTransferencia(GetCurrent()))
                {
                    using (var ctrl = new PropostaItemOfertaController())
                    {
                        var t_proposta = GetCurrent().Proposta.propostaopcao;
                        // Loads only the offer lines whose associated document is the current
                        // proposal option.
                        var t_itens_oferta = ctrl.RetriveAll(x => x.id_documento_associado == t_proposta && x.linha_tipo == TipoLinha.Oferta);
                        if (t_itens_oferta.Count > 0)
                        {
                            // Comparing a null value with 0 yields false, so the HasValue test is
                            // what catches missing freight. For example, a value of 0 or null
                            // triggers the prompt, and 15 does not.
                            if (t_itens_oferta.Exists(x => x.object_valor_frete <= 0 || !x.object_valor_frete.HasValue))
                            {
                                // If the user declines, the save stops with an error result and
                                // Controller.Update is never called.
                                if (!GUI.QuestionMessage("Existem itens sem o valor do frete. Gostaria de continuar?"))
                                {
                                    return new APIResultSet { Codigo = "ERRO", Mensagem = "Operação abortada" };
                                }
                            }
                        }
                    }
                }

                //Update
                var ret = Controller.Update(a_sender as NegocioEntity);
                
                // The entity is read back after saving, so the summary reflects stored values
                // rather than the screen copy.
                var negocio = Controller.RetriveByID(a_sender as NegocioEntity);
                RefreshResumo(negocio);

                return ret;
            }), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => {
                //Update
                var ret = Controller.RetriveByID(GetCurrent());

                if (ret == null)
                    return new APIResultSet { Codigo = "ERRO", Mensagem = "Registro do negócio não encontrado" };

                // Unlike the after-insert stage, the stored value is copied only when the screen
                // has none, so a number already shown is not overwritten.
                if (GetCurrent().numero == null)
                {
                    GetCurrent().numero = ret.numero;

                    te_numero.UpdateUI(() => {
                        base.ParserFrom(te_numero);
                    });
                }

                // Same rule for the contract number: only a null local value is filled from the
                // stored record.
                if (GetCurrent().numero_contrato == null)
                {
                    GetCurrent().numero_contrato = ret.numero_contrato;

                    te_contrato.UpdateUI(() => {
                        base.ParserFrom(te_contrato);
                    });
                }

                return new APIResultSet { Codigo = "OK" };
            }), YodaViewAutoSaveRule.AfterUpdate);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => {
                // Delete has no extra checks here, and GetValidator also adds no rules for this
                // stage.
                return Controller.Delete(a_sender as NegocioEntity);
            }), YodaViewAutoSaveRule.Delete);
        }

        #endregion

        #region Lookups
        /// <summary>
        /// Each lookup is bound to its selection control and, where one exists, a companion editor.
        /// A null second argument means the lookup has no companion editor.
        /// </summary>
        public override void ConfigureLookups()
        {
            //Configura lookups base
            base.ConfigureLookups();

            //Cria Lookups
            AreaNegocioLookup = new AreaNegocioViewLookup(this, le_areanegocio, te_areanegocio);
            // EstabelecimentoLookup and EstabelecimentoSolicitanteLookup are separate instances of
            // the same lookup type, each bound to its own control.
            EstabelecimentoLookup = new EstabelecimentoViewLookup(this, le_estabelecimento, te_estabelecimento);
            EstabelecimentoSolicitanteLookup = new EstabelecimentoViewLookup(this, le_estabelecimentosolicitante, null);
            VendedorLookup = new PessoaFisica.VendedorViewLookup(this, le_vendedor, te_vendedor);
            AreaNegocioEstadoLookup = new AreaNegocioEstadoViewLookup(this, le_areanegocioestado, null);
            ClienteLookup = new ClienteViewLookup(this, le_cliente, te_cliente);
            TabelaDePrecoLookup = new TabelaDePrecoViewLookup(this, le_tabela_de_preco, te_tabela_de_preco);
            ProjetoLookup = new Projeto.ProjetoViewLookup(this, le_projeto, te_projeto);
            PessoaFisicaLookup = new PessoaFisica.PessoaFisicaViewLookup(this, le_pessoafisica, te_pessoafisica);
            TabelaPrecoDeEntregaLookup = new TabelaDePreco.TabelaPrecoDeEntregaViewLookup(this, le_tabela_preco_de_entrega, te_tabela_preco_de_entrega);
            FormaPagamentoLookup = new Financeiro.FormaPagamentoViewLookup(this, le_formapagamentoprimeiralocacao, te_formapagamentoprimeiralocacao);
            ModeloContratoLookup = new Contrato.ModeloContratoViewLookup(this, le_modelocontrato, te_modelocontrato);
            TabelaPrecoCategoriaLookup = new TabelaDePreco.TabelaPrecoCategoriaViewLookup(this, le_tabela_preco_categoria, null);
            ModalidadeDePagamentoLookup = new ModalidadeDePagamentoViewLookup(this, le_modalidadedepagamento, null);
            // Constraints are cleared and then set before Init, so the lookup starts with only the
            // business-group filter.
            ModalidadeDePagamentoLookup.ClearConstraints();
            // The lambda reads the session's current business entity id each time it is evaluated,
            // rather than capturing one fixed value.
            ModalidadeDePagamentoLookup.PushConstraint("grupoempresarial", () => SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id, true);
            ModalidadeDePagamentoLookup.Init();

            //Inicializa os layouts dos endereços
            
            EnderecoEntregaViewLayout.ConfigureLookups();
            // The address layouts configure their own lookups and must be ready before
            // RegisterDefaultEvents subscribes their events.
            EnderecoCobrancaViewLayout.ConfigureLookups();
        }
        #endregion

        #region Validator

        /// <summary>
        /// Each Push pairs a control with a condition on the entity and a message. Judging by the
        /// messages, the condition describes the failing case.
        /// </summary>
        public override YodaValidator<NegocioEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            //Validador base
            YodaValidator<NegocioEntity> ret = base.GetValidator(a_autoSaveAction);

            // For Delete, only the base validator is returned and none of the order rules apply.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Side effect: when the day is 0, the business area uses a reference start and the
                // value type is Fixo, the area's day is copied into the entity before validating.
                // For example, 0 with an area day of 10 becomes 10.
                if (GetCurrent().AreaNegocio != null && GetCurrent().diainicioreferencia == 0 && GetCurrent().AreaNegocio.usainicioreferencia && GetCurrent().tiponegociopedido == TipoNegocioPedido.Fixo)
                {
                    GetCurrent().diainicioreferencia = GetCurrent().AreaNegocio.diainicioreferencia;
                }

                if (GetCurrent().Cliente != null)
                {
                    // The setting is re-read on every validation and stored in the
                    // bloquearInadimplente field.
                    bloquearInadimplente = ConfigController().getConfigurationBool(LocacoesConfig.BloquearNovosPedidosParaInadimplentes);
                    if (GetCurrent().Cliente.situacaopagamento == SituacaoPagamento.Inadimplente && bloquearInadimplente)
                    {
                        // A client in default is rejected only when the blocking setting is on.
                        // Otherwise the responsible-party rules below apply.
                        ret.Push(le_cliente, x => x.Cliente.situacaopagamento ==  SituacaoPagamento.Inadimplente,  "Cliente em situação de inadimplência.");
                    }
                    else if (GetCurrent().AreaNegocio?.estabelecimento_responsavel_financeiro != true)
                    {
                        ret.Push(le_cliente, x => x.Cliente.KeyIsNull() && !this.GetCurrent().KeyIsNull(), "Responsável financeiro não informado.");
                        // For transfer orders, the chosen client must be a branch of the order's
                        // establishment.
                        ret.Push(le_cliente, negocio => NegocioSrv.PedidoDeTransferencia(negocio) && !ClienteSrv.ClienteFilial(negocio.Cliente, negocio), "Responsável financeiro precisa ser uma filial do estabelecimento do pedido");
                    }
                    else
                    {
                        // When the establishment is the financial party, the message appears only
                        // while the order itself has no key.
                        ret.Push(le_cliente, x => this.GetCurrent().KeyIsNull(), "Responsável financeiro não informado.");
                    }
                }

                // This rule sits outside the Cliente null check, so it is added whether or not a
                // client was chosen.
                ret.Push(le_cliente, x => x.Cliente.bloqueado, "O Cliente selecionado está bloqueado");

                // Both null and an all-empty Guid count as missing for the business type and
                // establishment.
                ret.Push(le_areanegocio, x => x.id_operacao == null || x.id_operacao == new Guid(), "O Tipo de Negócio é obrigatório");
                ret.Push(le_estabelecimento, x => x.id_estabelecimento == null || x.id_estabelecimento == new Guid(), "O Estabelecimento é obrigatório");
                var negocio = GetCurrent();
                if (negocio != null)
                {
                    var area = negocio.AreaNegocio;
                    if (area != null)
                    {
                        if (area.usatipovalor)
                        {
                            // The value type becomes required only for business areas that use it.
                            ret.Push(cb_tipoValor, x => x.tiponegociopedido == null, "O Tipo de Valor é obrigatório");
                        }
                    }

                    // The rental term and the minimum return date are required only when their
                    // configuration flags are on.
                    if (ConfigController().getConfigurationBool(LocacoesConfig.PrazoDeLocacaoObrigatorio))
                    {
                        ret.Push(se_prazo_locacao, x => x.prazo_locacao == null, "O Prazo de Locação é obrigatório");
                    }

                    if (ConfigController().getConfigurationBool(LocacoesConfig.PrazoMinimoDevolucaoObrigatorio))
                    {
                        ret.Push(de_prazo_minimo_devolucao, x => x.prazo_minimo_devolucao == null, "O Prazo Mínimo de Devolução é obrigatório");
                    }
                }

                var acessoPerfilUsuario = new AcessoPerfilUsuarioController();
                var t_pode_datainicio_menor_entrega = acessoPerfilUsuario.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos,
                                                                  OperacaoAcessoPerfilUsuario.DataInicioMenorDataEntrega, false);

                // This is flagged only when delivery falls after the contract start and the user
                // lacks the permission. For example, delivery on the 10th with a start on the 5th
                // is flagged unless permission is granted.
                ret.Push(de_datadeentrega, x => x.datadeentrega_retirada > x.datadonegocio && t_pode_datainicio_menor_entrega == false, "Usuário não tem permissão para aplicar data de início do contrato menor que a data da entrega");
                // A due date before the contract start is always rejected, regardless of
                // permissions.
                ret.Push(de_datavencimento, x => x.datavencimento < x.datadonegocio, "A data de vencimento não pode ser menor que o início do contrato");

                if (ConfigController().getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante))
                {
                    // The requesting establishment is required only when the configuration enables
                    // it.
                    ret.Push(le_estabelecimentosolicitante, x => x.estabelecimentosolicitante == null || x.estabelecimentosolicitante == System.Guid.Empty, "O Estabelecimento Solicitante é obrigatório");
                }
            }

            return ret;
        }

        #endregion

        #region Ações dos E-mails

        private bool PedidoTemEmail(NegocioEntity negocio)
        {
            // Without a keyed order there is nothing to query, so the answer is false.
            if (negocio == null || negocio.documento == Guid.Empty)
                return false;

            var repo = new YodaRepository<EmailNegocioEntity>();
            var list = repo.RetriveAll(x => x.documento == negocio.documento);
            // True when at least one e-mail row shares the order's documento.
            return list != null && list.Count > 0;
        }



        private void ConfigurarEmailDetail()
        {
            // The guard keeps the handlers from being attached twice. It also covers a null
            // EmailViewDetail, where only the caption is refreshed.
            if (emailsDetailConfigurado || EmailViewDetail == null)
            {
                //Mesmo se já estiver configurado uma vez, sempre atualiza
                //o texto da tab, com o nro de e-mails da grade.
                AtualizaCaptionEmails();
                return;
            }

            EmailViewDetail.AddAfterRefreshAction(AtualizaCaptionEmails, true);
            // Delete and the other rules take different refresh paths because they complete at
            // different times.
            EmailViewDetail.AfterChange = (rule) =>
            {
                if (rule == YodaViewAutoSaveRule.Delete)
                {
                    //Delete é assíncrono, então dá um refresh diferente
                    AtualizaCaptionEmailsAsync();
                    return;
                }

                //Como essa ação é acionada ANTES do update do BD,
                //primeiro faz refresh na grade de emails, e depois atualiza o caption
                EmailViewDetail.Refresh();
                AtualizaCaptionEmails();
            };
            // Set only after both handlers are attached, so a later call falls into the
            // early-return branch above.
            emailsDetailConfigurado = true;

            //Atualiza assim que configura
            AtualizaCaptionEmails();
        }

        private void AtualizaCaptionEmailsAsync()
        {
            if (tp_emails == null)
                return;
            // BeginInvoke queues the caption refresh on the tab's thread, so it runs later instead
            // of inside the delete handler.
            tp_emails.BeginInvoke(new Action(() => {
                AtualizaCaptionEmails();
            }));

        }

        private void AtualizaCaptionEmails()
        {
            if (tp_emails == null)
                return;

            // Stays 0 when neither the grid nor the database gives a count, which leaves the plain
            // caption.
            var qtd = 0;

            //Se já estiver configurado o YodaViewBrowser, pega a qtd de itens da grade
            //sem precisar consultar o banco.
            if(EmailViewDetail?.DataControl?.DataSource != null)
            {
                // Counting the grid's data source avoids a database round trip once the detail
                // grid is loaded.
                qtd = EmailViewDetail.DataControl.DataSource.Count();
            }
            else
            {
                //Se ainda não estiver configurado o YodaViewBrowser, faz uma consulta ao banco de dados
                //para obter a qtd de emails deste pedido.
                var current = GetCurrent();
                // An unsaved order, whose documento is empty, skips the query and keeps a count of
                // 0.
                if (current != null && current.documento != Guid.Empty)
                {
                    var repo = new YodaRepository<EmailNegocioEntity>();
                    var list = repo.RetriveAll(x => x.documento == current.documento);
                    if (list != null)
                    {
                        qtd = list.Count;
                    }
                }
            }

            // For example, 3 e-mails gives "E-mails (3)", and 0 gives "E-mails" with no number.
            var caption = qtd > 0 ? string.Format("E-mails ({0})", qtd) : "E-mails";

            tp_emails.UpdateUI(() => {
                tp_emails.Text = caption;
            });
        }

        #endregion

        #region Register Events
        public override void RegisterDefaultEvents()
        {
            // The base events are registered first, then the handlers for the lookup fields
            // created in ConfigureLookups.
            base.RegisterDefaultEvents();

            //Parser OnChanged
            EstabelecimentoLookup.RegisterEventOnChanged(EventEstabelecimentoOnChanged);
            EstabelecimentoSolicitanteLookup.RegisterEventOnChanged(EventEstabelecimentoSolicitanteOnChanged);
            AreaNegocioLookup.RegisterEventOnChanged(EventAreaNegocioOnChanged);
            ClienteLookup.RegisterEventOnChanged(EventClienteOnChanged);
            PessoaFisicaLookup.RegisterEventOnChanged(EventPessoaFisicaOnChanged);
            EnderecoCobrancaViewLayout.RegisterDefaultEvents();
            EnderecoEntregaViewLayout.RegisterDefaultEvents();

            ModalidadeDePagamentoLookup.RegisterEventOnChanged(EventModalidadeDePagamentoOnChanged);

        }

        private void EventEstabelecimentoSolicitanteOnChanged(EstabelecimentoEntity a_entity)
        {
            // An empty establishment id is ignored, and the current value is kept.
            if (a_entity.estabelecimento != Guid.Empty)
            {
                GetCurrent().estabelecimentosolicitante = a_entity.estabelecimento;

                var negocio = GetCurrent();
                // Addresses are suggested and saved only when both the establishment and a client
                // are set.
                if (!a_entity.KeyIsNull() && negocio.id_cliente != null && negocio.id_cliente != Guid.Empty)
                {
                    //Caso esse cliente seja aplicável ao estabelecimento, sugere endereço
                    SugereEndereco(negocio, TipoPersonagem.Cliente);

                    //Atualiza view
                    Dalnovio.API.APIResultSet ret = Controller.Update(negocio);
                    // On a failed update the error is shown, and neither the watcher nor the
                    // totals are refreshed.
                    if (ret.HasError())
                    {
                        GUI.ErrorMessage(ret.Mensagem);
                    }
                    else
                    {
                        // Listeners are notified of the changed order before the order totals are
                        // recalculated.
                        Watcher.NotifyChange(YodaViewAction.OnCurrentChange, GetCurrent());

                        AtualizaTotalizadorDePedido(negocio);
                    }
                }
            }
        }

        private void EventModalidadeDePagamentoOnChanged(ModalidadeDePagamentoEntity a_entity)
        {

            // With no current order, the selection is ignored.
            if (GetCurrent() == null)
                return;

            GetCurrent().modalidadedepagamento_texto = a_entity.descricao;
            le_modalidadedepagamento.UpdateUI(() => {

            // An empty description leaves the editor's text as it was, even though the entity
            // field above was already overwritten.
            if (!string.IsNullOrEmpty(a_entity.descricao))
            {
                le_modalidadedepagamento.Text = a_entity.descricao;
            }
            });
        }

        private void EventVersaoOnChanged(NegocioVersaoEntity a_entity)
        {
            // The version's negocioversao is used as the documento of the order to load, which
            // then becomes the current record.
            var negocio = Controller.RetriveOne(x => x.documento == a_entity.negocioversao);
            OnChangedCurrent(negocio);
            // RefreshUI is sent before OnCurrentChange, following the inline notes for each
            // notification.
            Watcher.NotifyChange(YodaViewAction.RefreshUI, negocio);//recarrega a relação fixos/variaveis
            Watcher.NotifyChange(YodaViewAction.OnCurrentChange, negocio); //atualiza recehibilidade do documento
        }
        #endregion
    }
}
