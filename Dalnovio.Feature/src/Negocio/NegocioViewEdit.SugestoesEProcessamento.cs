/*
 * Runs the checks, suggestions and actions behind the order edit form. Two save-time validations
 * return an APIResultSet with Codigo "OK" or "ERRO": one requires an e-mail when the
 * PedidoEmailObrigatorio setting is on, and one rejects catalogue items from another business
 * group. Change handlers for the business area, client and natural person copy suggested price
 * tables, delivery tables and addresses into the entity from GetCurrent(). Several of them save it
 * with Controller.Update and refresh lookups through UpdateUI. Button handlers process, unprocess,
 * cancel or close the order, then reload it by id and notify the view and browsers through the
 * Watcher.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Resource;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using Microsoft.Reporting.WinForms;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Switches to the E-mails tab only when the setting is on, the document already has an id
        /// and it has no e-mail yet. Focusing the new-record button is posted with BeginInvoke, so
        /// it runs after the tab change has been handled.
        /// </summary>
        private void SelecionarAbaEmailsSeNecessario()
        {
            var negocio = this.GetCurrent();
            if (negocio is null || this.tc_geral is null || this.tp_emails is null)
                return;

            // The && chain short-circuits, so PedidoTemEmail is only queried when the setting is
            // on and the document id is not Guid.Empty.
            bool mostrarObrigatorio = this.ConfigController().getConfigurationBool(LocacoesConfig.PedidoEmailObrigatorio)
                && negocio.documento != Guid.Empty
                && !this.PedidoTemEmail(negocio);

            if (!mostrarObrigatorio)
                return;

            this.tc_geral.SelectedTabPage = this.tp_emails;
            this.tp_emails.BeginInvoke(new Action(() =>
            {
                // The as-cast yields null when the detail view uses another layout type; nothing
                // is then focused. CanFocus stops a Focus call on a control that cannot take
                // focus.
                var layout = this.EmailViewDetail?.GetLayoutView() as Dalnovio.Framework.Yoda.YodaLayoutViewBaseBrowser;
                if (layout?.sb_new_record != null && layout.sb_new_record.CanFocus)
                    layout.sb_new_record.Focus();
            }));
        }

        /// <summary>
        /// Every skip case returns "OK": no current entity, setting off, or a document id of
        /// Guid.Empty. Only a saved document with no e-mail fails, and the message text is the same
        /// in the alert and in Mensagem.
        /// </summary>
        private APIResultSet ValidarEmailObrigatorioAntesDeSalvar()
        {
            var negocio = this.GetCurrent();
            if (negocio == null)
                return new APIResultSet { Codigo = "OK" };

            if (!this.ConfigController().getConfigurationBool(LocacoesConfig.PedidoEmailObrigatorio))
                return new APIResultSet { Codigo = "OK" };

            if (negocio.documento == Guid.Empty)
                return new APIResultSet { Codigo = "OK" };

            if (!this.PedidoTemEmail(negocio))
            {
                GUI.AlertMessage("É obrigatório informar ao menos um e-mail na aba E-mails");
                // This call checks the same three conditions again; they hold here, so the form
                // switches to the E-mails tab for the user.
                this.SelecionarAbaEmailsSeNecessario();
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "É obrigatório informar ao menos um e-mail na aba E-mails"
                };
            }

            return new APIResultSet { Codigo = "OK" };
        }

        /// <summary>
        /// Returns "OK" when there is no current entity or its document id is empty; otherwise a
        /// database query decides.
        /// </summary>
        private APIResultSet ValidarItensDoGrupoAntesDeSalvar()
        {
            var negocio = this.GetCurrent();
            if (negocio == null || negocio.documento == Guid.Empty)
                return new APIResultSet { Codigo = "OK" };

            var conn = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn();

            // Lists the codes of item lines with linha_tipo 2 and a linked object that no
            // catalogue service set reaches through an establishment of the same business group as
            // the order's establishment. string_agg returns one row, with NULL when every item
            // qualifies.
            var result = conn.OpenDynamicSQL(
                "select string_agg(di.object_codigo, ', ') " +
                "from crm.negociospropostas p " +
                "join ns.documentositens di on di.id_documento_associado = p.propostaopcao " +
                "where p.documento = '" + negocio.documento.ToString() + "' " +
                "  and di.linha_tipo = 2 and di.linha_object is not null " +
                "  and not exists ( " +
                "    select 1 from ns.conjuntosservicosdecatalogos cc " +
                "    join ns.estabelecimentosconjuntos ec on ec.conjunto = cc.conjunto " +
                "    join ns.estabelecimentos est on est.estabelecimento = ec.estabelecimento " +
                "    join ns.empresas emp on emp.empresa = est.empresa " +
                "    where cc.registro = di.linha_object " +
                "      and emp.grupoempresarial = (select emp2.grupoempresarial from ns.estabelecimentos est2 join ns.empresas emp2 on emp2.empresa = est2.empresa where est2.estabelecimento = '" + negocio.id_estabelecimento.ToString() + "') )");

            // Reads the first value of the first row and guards against an empty result. The
            // as-cast turns a database NULL into null, so only a non-empty list of codes fails.
            var codigosInvalidos = (result.Count > 0 && result[0].Count > 0) ? result[0][0].Item2 as string : null;

            if (!string.IsNullOrEmpty(codigosInvalidos))
            {
                // Example: if items X1 and X2 belong to another group, both the alert and Mensagem
                // end with "X1, X2".
                GUI.AlertMessage("Os seguintes itens não pertencem ao grupo empresarial do pedido: " + codigosInvalidos);
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Os seguintes itens não pertencem ao grupo empresarial do pedido: " + codigosInvalidos
                };
            }

            return new APIResultSet { Codigo = "OK" };
        }

        /// <summary>
        /// Checks in order: financial responsible (id_cliente), establishment, a saved entity with
        /// a saved proposal, and at least one offer line. The first failure shows its alert and
        /// returns false.
        /// </summary>
        private bool ValidarPreenchimentoProposta()
        {
            this.valida();
            if (this.GetCurrent().id_cliente == null || this.GetCurrent().id_cliente == Guid.Empty)
            {
                GUI.AlertMessage("É necessário preencher a informação do Responsável Financeiro para visualizar este documento.");
                return false;
            }
            else if (this.GetCurrent().id_estabelecimento == Guid.Empty || this.GetCurrent().id_estabelecimento == null)
            {
                GUI.AlertMessage("É necessário preencher o Estabelecimento visualizar este documento.");
                return false;
            }
            else if (this.GetCurrent().KeyIsNull() || this.GetCurrent().Proposta == null || this.GetCurrent().Proposta.KeyIsNull())
            {
                GUI.AlertMessage("É necessário gravar o documento para acessar este documento.");
                return false;
            }
            else
            {
                using (var propostaItensController = new PropostaItemOfertaController())
                {
                    var t_proposta = this.GetCurrent().Proposta.propostaopcao;
                    // Loads the proposal option's offer lines and checks whether the list is
                    // empty.
                    var hasOf = propostaItensController.RetriveAll(x => x.id_documento_associado == t_proposta && x.linha_tipo == TipoLinha.Oferta).Count > 0;
                    if (!hasOf)
                    {
                        GUI.AlertMessage("É necessário gravar ao menos um item para acessar este documento.");
                        // hasOf is false at this point, so the method returns false.
                        return hasOf;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Shows the natural person's alert message in the read-only box. A null person or a null
        /// message clears and hides the box.
        /// </summary>
        private void EventPessoaFisicaOnChanged(PessoaFisicaEntity a_entity)
        {
            if (a_entity == null || a_entity.mensagem_de_alerta == null)
            {
                this.te_pessoafisica_mensagem_de_alerta.Text = null;
                this.te_pessoafisica_mensagem_de_alerta.Visible = false;
            }
            else
            {
                this.te_pessoafisica_mensagem_de_alerta.Text = a_entity?.mensagem_de_alerta;
                this.te_pessoafisica_mensagem_de_alerta.Visible = true;
            }

        }

        /// <summary>
        /// Fills the operation from the business area only when the order has none and the area has
        /// one. Otherwise it just refreshes the summary and returns, so no tables are suggested for
        /// an order that already has an operation.
        /// </summary>
        private void EventAreaNegocio_SugereTabelaPreco_OnChanged(AreaNegocioEntity a_entity)
        {
            var Current = this.GetCurrent();
            if ((Current.id_operacao == null || Current.id_operacao == Guid.Empty) && a_entity.proposta_operacao != Guid.Empty)
                Current.id_operacao = a_entity.proposta_operacao;
            else
            {
                this.RefreshResumo(GetCurrent());
                return;
            }


            // Areas flagged informa_familia get a suggested category price table; others get a
            // general price table. A delivery table is suggested in both cases.
            if (a_entity.informa_familia)
            {

                var tabcat = this.Controller.SugereTabelaDePrecoCategoria(Current);
                if(tabcat != null)
                {
                    Current.TabelaPrecoCategoria = tabcat;
                    Current.id_tabeladepecocategoria = tabcat.tabeladepreco;
                    le_tabela_preco_categoria.EditValue = tabcat.codigo;                    
                }                
                
            }
            else
            {
                var Tabela = this.Controller.SugereTabelaDePreco(Current, TipoTabelaDePreco.AreaNegocio, Current.TabelaDePreco);
                if (Tabela != null)
                {
                    Current.TabelaDePreco = Tabela;
                    Current.id_tabela_de_preco = Tabela.id;
                    // After the text is set, the lookup's closed handler is called directly with
                    // null arguments, as if the user had picked the value. ParserFrom then copies
                    // the editor value back.
                    le_tabela_de_preco.UpdateUI(() =>
                    {
                        le_tabela_de_preco.Text = Tabela.codigo;
                        this.TabelaDePrecoLookup.EventClosed(null, null);
                    });
                    le_tabela_de_preco.UpdateUI(() => { this.ParserFrom(le_tabela_de_preco); });
                }                
            }

            var TabelaDeEntrega = this.Controller.SugereTabelaDePrecoEntrega(Current, TipoTabelaDePreco.AreaNegocio, Current.TabelaPrecoDeEntrega);
            
            if (TabelaDeEntrega != null)
            {
                Current.TabelaPrecoDeEntrega = TabelaDeEntrega;
                Current.id_tabela_preco_de_entrega = TabelaDeEntrega.id;
                le_tabela_preco_de_entrega.EditValue = TabelaDeEntrega.codigo;
                le_tabela_preco_de_entrega.UpdateUI(() => { this.ParserFrom(le_tabela_preco_de_entrega); });
            }

            // Asks the view to run its update action, so the values written to the entity above
            // are saved.
            ForceRequestAction(YodaViewAutoSaveRule.Update);
        }

        /// <summary>
        /// Copies the area's first-renewal and first-lease flags into the two check editors on the
        /// UI thread.
        /// </summary>
        private void EventAreaNegocio_SugereAntecipaParcela_OnChanged(AreaNegocioEntity a_entity)
        {
            this.ce_processa_primeira_renovacao.UpdateUI(() => { this.ce_processa_primeira_renovacao.EditValue = a_entity.processa_primeira_renovacao; });
            this.ce_processa_primeira_locacao.UpdateUI(() => { this.ce_processa_primeira_locacao.EditValue = a_entity.processa_primeira_locacao; });
        }

        /// <summary>
        /// When the client id is empty or the order is unsaved, only addresses may be suggested.
        /// Otherwise the client is assigned, the price and delivery tables are suggested, addresses
        /// are suggested, and each change is saved with Controller.Update.
        /// </summary>
        private void EventCliente_Sugere_OnChanged(ClienteEntity a_entity)
        {
            if (a_entity.id == Guid.Empty || this.GetCurrent().KeyIsNull())
            {
                // The braced block that follows is not an else: it runs whenever id_operacao is
                // non-null.
                if (this.GetCurrent().id_operacao == null)
                    return;
                {
                    var Current = this.GetCurrent();
                    if (Current.AreaNegocio == null)
                    {
                        var controller = new AreaNegocioController();
                        // Loads the business area for the operation only when the entity has none
                        // yet. The Guid cast holds because null returned above.
                        Current.AreaNegocio = controller.RetriveOne(x => x.proposta_operacao == (Guid)Current.id_operacao);
                    }
                    if (Current.AreaNegocio != null && !Current.AreaNegocio.utilizapaciente)
                        this.Controller.SugereEndereco(Current, this.EnderecoEntregaViewLayout, this.EnderecoCobrancaViewLayout, TipoPersonagem.Cliente);
                }
            }
            else
            {
                NegocioEntity Current = this.GetCurrent();
                Current.Cliente = a_entity;
                var Tabela = this.Controller.SugereTabelaDePreco(Current, TipoTabelaDePreco.Cliente, Current.TabelaDePreco);
                // Comparing ids skips the update when the suggested table is already set, which
                // saves a database round trip on each client change.
                if (Tabela != null && Current.id_tabela_de_preco != Tabela.id)
                {
                    Current.TabelaDePreco = Tabela;
                    Current.id_tabela_de_preco = Tabela.id;
                    var hasError = this.Controller.Update(Current);
                    if (hasError.HasError())
                        GUI.ErrorMessage(hasError.Mensagem);
                    le_tabela_de_preco.UpdateUI(() => { this.ParserFrom(le_tabela_de_preco); });
                }

                var TabelaDeEntrega = this.Controller.SugereTabelaDePrecoEntrega(Current, TipoTabelaDePreco.Cliente, Current.TabelaPrecoDeEntrega);
                if (TabelaDeEntrega != null && Current.id_tabela_preco_de_entrega != TabelaDeEntrega.id)
                {
                    Current.TabelaPrecoDeEntrega = TabelaDeEntrega;
                    Current.id_tabela_preco_de_entrega = TabelaDeEntrega.id;
                    var hasError = this.Controller.Update(Current);
                    if (hasError.HasError())
                        GUI.ErrorMessage(hasError.Mensagem);
                    le_tabela_preco_de_entrega.UpdateUI(() => { this.ParserFrom(le_tabela_preco_de_entrega); });
                }
                if (!a_entity.KeyIsNull())
                {
                    this.SugereEndereco(Current, TipoPersonagem.Cliente);
                    var hasError = this.Controller.Update(Current);
                    if (hasError.HasError())
                        GUI.ErrorMessage(hasError.Mensagem);
                    else
                    {
                        // Browsers are notified and the order totals recomputed only after a
                        // successful update.
                        this.Watcher.NotifyChange(DestinoOnChanged.Browsers, this.GetCurrent());
                        AtualizaTotalizadorDePedido(Current);
                    }

                }
            }
        }

        /// <summary>
        /// Reloads the business area whenever an operation is set, replacing any area already held.
        /// Addresses are suggested only when the operation is also not Guid.Empty.
        /// </summary>
        private void SugereEndereco(NegocioEntity Current, TipoPersonagem a_tipoPersonagem)
        {
            var controller = new AreaNegocioController();
            if (Current.id_operacao != null)
                Current.AreaNegocio = controller.RetriveOne(x => x.proposta_operacao == (Guid)Current.id_operacao);
            if (Current.id_operacao != null && Current.id_operacao != Guid.Empty)
                this.Controller.SugereEndereco(Current, a_tipoPersonagem, this.EnderecoEntregaViewLayout, this.EnderecoCobrancaViewLayout);
        }

        /// <summary>
        /// Suggests addresses for a natural person with a key and saves the order. Unlike the
        /// client handler, it does not notify the browsers.
        /// </summary>
        private void EventPessoaFisica_Sugere_OnChanged(PessoaFisicaEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                NegocioEntity Current = this.GetCurrent();
                this.SugereEndereco(Current, TipoPersonagem.PessoaFisica);
                var hasError = this.Controller.Update(Current);
                if (hasError.HasError())
                    GUI.ErrorMessage(hasError.Mensagem);
            }
        }

        /// <summary>
        /// A delivery table change reruns the postcode handler with null arguments so that delivery
        /// values are recalculated.
        /// </summary>
        private void EventTabelaDePreco_OnChanged(TabelaPrecoDeEntregaEntity a_entity)
        {
            this.Cep_OnChange(null, null);
        }

        /// <summary>
        /// Looks up the delivery fee for the typed postcode in the order's delivery table. Only
        /// digits are sent, so "01310-100" becomes "01310100".
        /// </summary>
        private void EventConsultaFreteOnClick(object Sender, EventArgs e)
        {
            TabelaPrecoDeEntregaItemController controller = new TabelaPrecoDeEntregaItemController();
            if (this.GetCurrent().id_tabela_preco_de_entrega == null || this.GetCurrent().id_tabela_preco_de_entrega == Guid.Empty)
            {
                GUI.InfoMessage("Tabela de taxa de entrega não informada.");
                return;
            }
            var valor = controller.RetornaValor(this.te_cepconsultafrete.Text.OnlyNumbers(), (Guid)this.GetCurrent().id_tabela_preco_de_entrega);

            // A result of zero is reported as "not found", so a real zero fee shows the same
            // message.
            if (valor != decimal.Zero)
            {
                GUI.InfoMessage("Valor da entrega: R$ " + valor.ToString());
            }
            else
            {
                GUI.InfoMessage("Valor da entrega não encontrado para o CEP informado");
            }
        }

        /// <summary>
        /// The button caption chooses the action: "Processar" processes, any other caption
        /// unprocesses. Early returns skip the reload at the end; every other path reloads the
        /// entity and notifies listeners, even after a failed process or failed validation.
        /// </summary>
        private void EventProcessarOnClick(object Sender, EventArgs e)
        {
            if (this.btn_processar.Text == "Processar")
            {
                if (this.valida())
                {
                    // A false result from ValidarClienteInadimplente is treated as an overdue
                    // client and stops processing.
                    if (this.GetCurrent().Cliente != null && !new ClienteService().ValidarClienteInadimplente(this.GetCurrent().Cliente.id))
                    {
                        GUI.AlertMessage("Cliente encontra-se inadimplente.");
                        return;
                    }

                    // Convert.ToDateTime turns a null EditValue into DateTime.MinValue, so an
                    // empty start date counts as earlier than any delivery date.
                    DateTime dataConclusao = Convert.ToDateTime(this.de_conclusao.EditValue);
                    DateTime dataEntrega = Convert.ToDateTime(this.de_datadeentrega.EditValue);

                    var usuario = new AcessoPerfilUsuarioController();
                    bool temPermissao = usuario.TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.DataInicioMenorDataEntrega, false);


                    // Example: a start on the 10th with delivery on the 12th is blocked unless the
                    // user holds the DataInicioMenorDataEntrega permission for orders.
                    if (dataConclusao < dataEntrega && !temPermissao)
                    {
                        GUI.ErrorMessage("Usuário não tem permissão para aplicar data de início do contrato menor que a data da entrega");
                        return;

                    }

                    if (this.GetCurrent().id_cliente == null || this.GetCurrent().id_cliente == Guid.Empty)
                    {
                        GUI.ErrorMessage("O campo 'Responsável Financeiro' é obrigatório para realizar o processamento.");
                        return;
                    }

                    // The user may still cancel here when the client already leases some of the
                    // order's items.
                    if (!this.ProsseguirProdutoJaLocado())
                        return;
                    var hasError = this.Controller.Process(this.GetCurrent());
                    if (hasError.HasError())
                        GUI.ErrorMessage(hasError.Mensagem);
                    else
                    {
                        GUI.InfoMessage("Processado com sucesso!");
                    }
                }
            }
            else
            {
                var hasError = this.Controller.Desprocess(this.GetCurrent());
                if (hasError.HasError())
                    GUI.ErrorMessage(hasError.Mensagem);
                else
                {
                    GUI.InfoMessage("Desprocessado com sucesso!");
                }
            }
            // Reloads the entity by id, so the form shows the state saved by Process or
            // Desprocess.
            var Atual = this.Controller.RetriveByID(this.GetCurrent());
            this.OnChangedCurrent(Atual);
            // A failure while notifying only asks the user to refresh the order list by hand. The
            // status change itself is already saved.
            try
            {
                this.btn_processar.UpdateUI(() => { this.Watcher.NotifyChange(DestinoOnChanged.View, Atual); });
                this.btn_processar.UpdateUI(() => { this.Watcher.NotifyChange(DestinoOnChanged.Browsers, Atual); });
            }
            catch
            {
                GUI.AlertMessage("Não foi possível atualizar a listagem de Pedidos. Por gentileza, atualize manualmente.");
            }
        }

        /// <summary>
        /// Returns true when the order has no natural person or that person has no non-cancelled
        /// contract items. Otherwise it compares item codes with the descriptions of the order's
        /// offer lines and asks the user whether to go on when any match.
        /// </summary>
        Boolean ProsseguirProdutoJaLocado()
        {
            var yodaItemContrato = new YodaRepository<ItemContratoEntity>(false);
            var yodaContrato = new YodaRepository<ContratoEntity>(false);
            var pessoafisica = this.GetCurrent().pessoafisica;

            if (pessoafisica != null)
            {
                var contratoAtivo = yodaContrato.RetriveAll(x => x.pessoafisica == pessoafisica && !x.cancelado);
                var nomeProduto = string.Empty;

                // Every non-cancelled contract item is loaded and joined in memory with the
                // person's active contracts.
                var itensDoContrato = (from a in contratoAtivo
                                       join b in yodaItemContrato.RetriveAll(x => !x.cancelado)
                                       on a.contrato equals b.contrato
                                       select b).ToList();
                if (itensDoContrato.Count > 0)
                {
                    var t_proposta = this.GetCurrent().Proposta.propostaopcao;
                    var yodaRepoProposta = new YodaRepository<PropostaItemEntity>(false);
                    List<PropostaItemEntity> propostaItens = yodaRepoProposta.RetriveAll(x => x.id_documento_associado == t_proposta && x.linha_tipo == TipoLinha.Oferta);
                    foreach (var j in propostaItens)
                    {
                        // Matching compares the contract item's codigo with the offer line's
                        // object_descricao.
                        if (itensDoContrato.Exists(y => y.codigo == j.object_descricao))
                            nomeProduto += j.object_descricao + ",";
                    }
                    if (nomeProduto != string.Empty)
                    {
                        // Drops the trailing comma, so "A,B," becomes "A,B" in the question.
                        nomeProduto = nomeProduto.Substring(0, nomeProduto.Length - 1);
                        return GUI.QuestionMessage("O cliente já possui os itens locados a seguir, gostaria de prosseguir? " + nomeProduto);
                    }
                    else
                    {
                        itensDoContrato.Clear();
                        contratoAtivo.Clear();
                        return true;
                    }
                }
                else return true;
                
            }
            return true;
        }

        /// <summary>
        /// With the caption "Cancelar", a reason is required: closing the dialog without one leaves
        /// motivo null and aborts. The reason is stored on the entity before Desprocess runs, and
        /// the entity is reloaded and broadcast.
        /// </summary>
        private void EventCancelarOnClick(object Sender, EventArgs e)
        {
            if (this.btn_cancelar.Text == "Cancelar")
            {
                SelecionaMotivoCancel selecionaMotivoCancel = new SelecionaMotivoCancel();
                selecionaMotivoCancel.ShowDialog();

                if (selecionaMotivoCancel.motivo == null)
                    return;

                this.GetCurrent().motivocancelamento = selecionaMotivoCancel.motivo;
                var hasError = this.Controller.Desprocess(this.GetCurrent());
                if (hasError.HasError())
                    GUI.ErrorMessage(hasError.Mensagem);
                else
                {
                    GUI.InfoMessage("Cancelado com sucesso!");
                }

                var Atual = this.Controller.RetriveByID(this.GetCurrent());
                this.OnChangedCurrent(Atual);
                this.Watcher.NotifyChange(DestinoOnChanged.View, Atual);
                this.Watcher.NotifyChange(DestinoOnChanged.Browsers, Atual);
            }
            else
            {
                // Any other caption opens the closing form with a shallow copy of the current
                // entity instead of the instance the form is editing.
                var negocioAtual = this.GetCurrent().ShallowCopyEntity();
                var frmEncerramento = new EncerramentoFromOriginal(negocioAtual);
                frmEncerramento.CallForm(false, false, true);
            }
        }
    }
}
