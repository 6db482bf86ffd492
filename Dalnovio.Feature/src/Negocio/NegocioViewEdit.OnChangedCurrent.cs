/*
 * Refreshes the business-record edit screen whenever a different record becomes current.
 * OnChangedCurrent may first swap an amendment that has no establishment for a copy built by
 * NegocioOriginal from its contract's base record, and then makes that copy current. It then
 * reloads the area, state and proposal, sets tab and button states, reloads the summary grid
 * through Refresh_Resumo_PosProcessamento, and applies the area's field rules through
 * HabilitaCampos. The order matters: later steps read values and page visibility that earlier
 * steps set on the shared controls and on the entity.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Spatial;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.PessoaFisica;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Feature.InformacaoAdicional;

namespace Dalnovio.Feature.Negocio
{
    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity>
    {
        /// <summary>
        /// Sets which fields, tabs and check boxes apply, based on the flags of the business area.
        /// When the area is null, every listed control gets true, the client lookup is disabled and
        /// tabs 4, 7 and 8 are hidden.
        /// </summary>
        private void HabilitaCampos(AreaNegocioEntity a_entity)
        {
            if (a_entity is null)
            {
                le_pessoafisica.UpdateUI(() => { ShowHideControl(le_pessoafisica, true); });
                te_pessoafisica.UpdateUI(() => { ShowHideControl(te_pessoafisica, true); });
                te_pessoafisica_mensagem_de_alerta.UpdateUI(() => { ShowHideControl(te_pessoafisica_mensagem_de_alerta, true); });
                pe_paciente.UpdateUI(() => { ShowHideControl(pe_paciente, true); });
                lc_paciente.UpdateUI(() => { ShowHideControl(lc_paciente, true); });
                bt_pacientesearch.UpdateUI(() => { ShowHideControl(bt_pacientesearch, true); });
                le_projeto.UpdateUI(() => { ShowHideControl(le_projeto, true); });
                te_projeto.UpdateUI(() => { ShowHideControl(te_projeto, true); });
                pe_projeto.UpdateUI(() => { ShowHideControl(pe_projeto, true); });
                lc_projeto.UpdateUI(() => { ShowHideControl(lc_projeto, true); });
                bt_projetosearch.UpdateUI(() => { ShowHideControl(bt_projetosearch, true); });
                le_cliente.Enabled = false;
                // Tabs are addressed by position, so reordering the pages of tc_geral changes
                // which pages these lines toggle.
                tc_geral.TabPages[4].PageVisible = false;
                tc_geral.TabPages[7].PageVisible = false;
                tc_geral.TabPages[8].PageVisible = false;
                tc_geral.SelectedTabPage = tc_geral.TabPages[0];
                ck_os_virtual.UpdateUI(() => { ShowHideControl(ck_os_virtual, true); });
                ck_autorizacao_pendente.UpdateUI(() => { ShowHideControl(ck_autorizacao_pendente, true); });
                te_contrato.UpdateUI(() => { ShowHideControl(te_contrato, true); });
                ck_gerar_titulo_periodo.UpdateUI(() => { ShowHideControl(ck_gerar_titulo_periodo, true); });
                ck_itens_variaveis.UpdateUI(() => { ShowHideControl(ck_itens_variaveis, true); });
                le_modelocontrato.UpdateUI(() => { ShowHideControl(le_modelocontrato, true); });
                te_modelocontrato.UpdateUI(() => { ShowHideControl(te_modelocontrato, true); });
            }
            else
            {
                // Each field tied to an area flag gets the flag negated. So an area with
                // utilizapaciente set passes false, where the null branch passes true.
                le_pessoafisica.UpdateUI(() => { ShowHideControl(le_pessoafisica, !a_entity.utilizapaciente); });
                te_pessoafisica.UpdateUI(() => { ShowHideControl(te_pessoafisica, !a_entity.utilizapaciente); });
                te_pessoafisica_mensagem_de_alerta.UpdateUI(() => { ShowHideControl(te_pessoafisica_mensagem_de_alerta, !a_entity.utilizapaciente); });
                pe_paciente.UpdateUI(() => { ShowHideControl(pe_paciente, !a_entity.utilizapaciente); });
                lc_paciente.UpdateUI(() => { ShowHideControl(lc_paciente, !a_entity.utilizapaciente); });
                bt_pacientesearch.UpdateUI(() => { ShowHideControl(bt_pacientesearch, !a_entity.utilizapaciente); });
                le_projeto.UpdateUI(() => { ShowHideControl(le_projeto, !a_entity.usa_projeto); });
                te_projeto.UpdateUI(() => { ShowHideControl(te_projeto, !a_entity.usa_projeto); });
                pe_projeto.UpdateUI(() => { ShowHideControl(pe_projeto, !a_entity.usa_projeto); });
                lc_projeto.UpdateUI(() => { ShowHideControl(lc_projeto, !a_entity.usa_projeto); });
                bt_projetosearch.UpdateUI(() => { ShowHideControl(bt_projetosearch, !a_entity.usa_projeto); });
                // Unlike its neighbours, this check box takes informa_familia as is, without
                // negation.
                ck_os_virtual.UpdateUI(() => { ShowHideControl(ck_os_virtual, a_entity.informa_familia); });
                // The contract text box follows usa_projeto, the same flag as the project fields,
                // not a contract flag.
                te_contrato.UpdateUI(() => { ShowHideControl(te_contrato, !a_entity.usa_projeto); });
                le_modelocontrato.UpdateUI(() => { ShowHideControl(le_modelocontrato, !a_entity.usamodelocontrato); });
                te_modelocontrato.UpdateUI(() => { ShowHideControl(te_modelocontrato, !a_entity.usamodelocontrato); });
                if (a_entity.usamodelocontrato)
                {
                    // The handler is invoked directly with null sender and arguments, so it must
                    // not depend on either.
                    this.cb_tipovalor_Changed(null, null);
                }

                tc_geral.TabPages[4].PageVisible = a_entity.usa_projeto;
                tc_geral.TabPages[7].PageVisible = a_entity.usa_complemento;

                // The item-assembly tab is referenced by field, not by index, so it is unaffected
                // by tab order.
                tp_detalhe_itemMontagem.PageVisible = a_entity.usa_itemmontagem;

                tc_geral.SelectedTabPage = tc_geral.TabPages[0];

                // Passes true unless gerar_titulo_periodo is exactly true.
                ck_gerar_titulo_periodo.UpdateUI(() => { ShowHideControl(ck_gerar_titulo_periodo, a_entity.gerar_titulo_periodo != true); });
                ck_itens_variaveis.UpdateUI(() => { ShowHideControl(ck_itens_variaveis, !a_entity.configurar_item_como_variavel); });

                // The instalment tab follows the area's PermiteParcelamento result, not a stored
                // flag.
                tc_geral.TabPages[8].PageVisible = a_entity.PermiteParcelamento();

                // The freight query controls follow the screen-level
                // UtilizaTabelaDePrecoPorProduto setting rather than the area, and are set
                // directly rather than through UpdateUI.
                ShowHideControl(this.bt_consultafrete, UtilizaTabelaDePrecoPorProduto);
                ShowHideControl(this.te_cepconsultafrete, UtilizaTabelaDePrecoPorProduto);
                ShowHideControl(this.le_modalidadedepagamento, !a_entity.usa_modalidadedepagamento_texto);
                ShowHideControl(cb_tipoValor, !a_entity.usatipovalor);

                // This is true only for an undefined authorisation form on an area that is not a
                // transfer operation, and in that case ck_autorizacao_pendente gets false.
                bool utilizaAutorizacao = a_entity.formaautorizacao == FormaAutorizacao.NãoDefinido && !NegocioSrv.OperacaoDeTransferencia(a_entity);
                ShowHideControl(ck_autorizacao_pendente, !utilizaAutorizacao);

                //Apenas para ficar invisível a configuração de inicio de referência para aqueles que utilizam por parcela
                if (!a_entity.usatipovalor)
                {
                    // When usatipovalor is true but usainicioreferencia is false, neither call
                    // runs, so the control keeps its previous state.
                    ShowHideControl(se_dia_inicio_referencia, true);
                }
                else
                {
                    if (a_entity.usainicioreferencia)
                    {
                        ShowHideControl(se_dia_inicio_referencia, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new amendment from the contract's base record, the one with aditivo false. The
        /// number is the contract number followed by the amendment count plus one. For example,
        /// contract 125 with 2 existing amendments gives "1253".
        /// </summary>
        private NegocioEntity NegocioOriginal(Guid contrato)
        {
            NegocioEntity negocio = this.Controller.RetriveOne(x => x.id_contrato == contrato
            && x.aditivo == false);

            int quantidade = this.Controller.RetriveAll(x => x.id_contrato == contrato
            && x.aditivo == true).Count() + 1;

            negocio.Proposta = new PropostaEntity();
            negocio.numero = negocio.numero_contrato.ToString() + quantidade.ToString();

            PropostaController propostaController = new PropostaController();

            // The proposal is looked up by the base record's documento, so this lookup must happen
            // before documento is cleared below.
            var proposta = propostaController.RetriveOne(x => x.documento == negocio.documento);

            EnderecoController enderecoController = new EnderecoController();

            if (proposta != null)
            {
                var enderecos = new EnderecoController().RetriveAll(x => x.id_proposta == proposta.propostaopcao);
                if (enderecos.Count > 0)
                {
                    negocio.Proposta.EnderecoCobranca = enderecos.Where(x => x.tipoendereco == TipoEndereco.Cobranca).FirstOrDefault<EnderecoEntity>();
                    negocio.Proposta.EnderecoEntrega = enderecos.Where(x => x.tipoendereco == TipoEndereco.Entrega).FirstOrDefault<EnderecoEntity>();
                    // Copied addresses get fresh keys, so they no longer carry the keys of the
                    // source proposal's addresses.
                    if (negocio.Proposta.EnderecoCobranca != null)
                        negocio.Proposta.EnderecoCobranca.endereco = Guid.NewGuid();
                    if (negocio.Proposta.EnderecoEntrega != null)
                        negocio.Proposta.EnderecoEntrega.endereco = Guid.NewGuid();
                }
            }

            // Resets identity and state so the copy is an unsaved amendment: no funnel state, an
            // empty document key, zero discount and an empty complement.
            negocio.estadofunil = null;
            negocio.documento = default(Guid);
            negocio.aditivo = true;
            negocio.desconto_total = 0;
            negocio.complemento = "";

            return negocio;
        }

        /// <summary>
        /// True for any state whose type is not Sequencia, including Cancelamento and Fechamento.
        /// False when there is no state.
        /// </summary>
        private bool PedidoFechado(AreaNegocioEstadoEntity a_areanegocioestado)
        {
            return a_areanegocioestado != null ? a_areanegocioestado.tipo != TipoEstadoNegocio.Sequencia : false;
        }

        public override void OnChangedCurrent(NegocioEntity a_entity)
        {
            // An amendment with no establishment is replaced by a copy of its contract's base
            // record. The copy is made current and announced before the base handling runs, so the
            // rest of this method works on the copy.
            if (a_entity.aditivo && a_entity.id_estabelecimento == default(Guid))
            {
                //usado para carregar o objeto original
                a_entity = this.NegocioOriginal(a_entity.id_contrato.Value);

                base.SetCurrent(a_entity);
                this.NotifyCurrent();
            }

            base.OnChangedCurrent(a_entity);

            if (a_entity.id_operacao.HasValue)
            {
                // The area is found through proposta_operacao matching the record's operation. The
                // item grid's assembly column follows that area's usa_itemmontagem.
                a_entity.AreaNegocio = new AreaNegocioController().RetriveOne(x => x.proposta_operacao == a_entity.id_operacao);
                this.ItemViewDetail.MostrarColunaMontagem(a_entity.AreaNegocio.usa_itemmontagem);
            }

            // The state is matched on estadofunil. For a copy from NegocioOriginal this is null,
            // because that method clears it.
            a_entity.AreaNegocioEstado = new AreaNegocioEstadoController().RetriveOne(x => x.negociooperacaoestado == a_entity.estadofunil);

            this.EventEstabelecimentoOnChanged(a_entity.id_estabelecimento);

            if (this.tp_geral_resumo_pos != null)
            {
                // The summary and post-processing tabs are shown alternately. The virtual order
                // check box stays editable only while the post-processing tab is hidden.
                this.tp_geral_resumo_pos.PageVisible = PedidoFechado(a_entity.AreaNegocioEstado);
                this.tp_geral_resumo.PageVisible = !this.tp_geral_resumo_pos.PageVisible;
                this.ck_os_virtual.Enabled = !this.tp_geral_resumo_pos.PageVisible;
            }

            PessoaFisicaEntity pf = new PessoaFisicaEntity();

            // Refresh_Resumo_PosProcessamento reads tp_geral_resumo_pos.PageVisible, so it must
            // run after the visibility is set above.
            Refresh_Resumo_PosProcessamento(a_entity);

            this.RefreshResumo(a_entity);

            if (this.btn_processar != null)
            {
                if (a_entity.AreaNegocioEstado != null)
                {
                    // Fechamento offers "Desprocessar" and locks both buttons for amendments.
                    // Cancelamento disables both buttons. Sequencia and any other type enable
                    // both.
                    switch (a_entity.AreaNegocioEstado.tipo)
                    {
                        case TipoEstadoNegocio.Fechamento:
                            this.btn_processar.Text = "Desprocessar";
                            this.btn_processar.Enabled = !a_entity.aditivo;
                            this.btn_cancelar.Enabled = !a_entity.aditivo;
                            this.btn_cancelar.Text = "Encerrar";
                            break;
                        case TipoEstadoNegocio.Sequencia:
                            this.btn_processar.Text = "Processar";
                            this.btn_processar.Enabled = true;
                            this.btn_cancelar.Enabled = true;
                            this.btn_cancelar.Text = "Cancelar";
                            break;
                        case TipoEstadoNegocio.Cancelamento:
                            this.btn_processar.Text = "Processar";
                            this.btn_processar.Enabled = false;
                            this.btn_cancelar.Enabled = false;
                            this.btn_cancelar.Text = "Encerrar";
                            break;
                        default:
                            this.btn_processar.Text = "Processar";
                            this.btn_processar.Enabled = true;
                            this.btn_cancelar.Enabled = true;
                            this.btn_cancelar.Text = "Cancelar";
                            break;
                    }
                }
                else
                {
                    this.btn_processar.Text = "Processar";
                    // With no state, processing is enabled only once the record has a key.
                    this.btn_processar.Enabled = !a_entity.KeyIsNull() ? true : false;
                    this.btn_cancelar.Enabled = true;
                    this.btn_cancelar.Text = "Cancelar";
                }
            }

            if (a_entity.desconto_total != null)
                this.lc_desconto.Text = "Desconto total: " + a_entity.desconto_total.Value.ToString("F2");


            if (this.te_Totalizador != null)
            {
                this.te_Totalizador.UpdateUI(() => { this.te_Totalizador.Text = string.Empty; });
            }

            using (PropostaController propostaController = new PropostaController())
            {
                // This replaces any Proposta set earlier on the entity, including the one
                // NegocioOriginal builds, with the proposal whose documento matches.
                a_entity.Proposta = propostaController.RetriveOne(x => x.documento == a_entity.documento);
            }

            this.le_cliente.Enabled = !a_entity.KeyIsNull() ? true : false;
            EnableButtons(a_entity.AreaNegocioEstado, a_entity);
            // The contract-model text box is editable only when the screen's default order type is
            // Fixo.
            te_modelocontrato.Enabled = this.TipoNegocioPadrao == TipoNegocioPedido.Fixo;

            le_modalidadedepagamento.UpdateUI(() =>
            {
                le_modalidadedepagamento.Text = a_entity.modalidadedepagamento_texto;
            });

            // For a fixed order whose start day is still 0, the area's default start day is filled
            // in.
            if (this.GetCurrent().tiponegociopedido == TipoNegocioPedido.Fixo &&
              this.GetCurrent().diainicioreferencia == 0 && this.GetCurrent().AreaNegocio != null)
                this.se_dia_inicio_referencia.EditValue = this.GetCurrent().AreaNegocio.diainicioreferencia;

            if (a_entity.Proposta != null && a_entity.AreaNegocio != null && a_entity.AreaNegocio.usamodelocontrato)
            {
                // A null order type on the proposal's record counts as the default value and
                // disables the lookup.
                this.le_modelocontrato.Enabled = a_entity.Proposta.Negocio.tiponegociopedido.GetValueOrDefault() != default(TipoNegocioPedido);
            }

            // HabilitaCampos runs after AreaNegocio is loaded. If there is no operation id,
            // AreaNegocio is not reloaded here, so a null area leads to the null branch.
            HabilitaCampos(a_entity.AreaNegocio);
            AtualizaTotalizadorDePedido(a_entity);
            CarregaMenuPopUp(a_entity, a_entity.AreaNegocioEstado);

            // Disables the delivery value when prices come from the per-product table, and
            // otherwise leaves its enabled state as it was.
            this.ce_valordeentrega.Enabled = this.UtilizaTabelaDePrecoPorProduto && this.ce_valordeentrega.Enabled ? false : this.ce_valordeentrega.Enabled;

            if (a_entity.KeyIsNull())
            {
                // Only unsaved records take the default freteunitario from the price-table
                // setting, so saved records keep their stored value.
                a_entity.freteunitario = this.UtilizaTabelaDePrecoPorProduto;
            }

            bool utilizaNomeObra = ConfigController().getConfigurationBool(LocacoesConfig.UtilizaNomeObra);
            ShowHideControl(te_nome_obra, !utilizaNomeObra);

            bool utilizaEstabelecimentoSolicitante = ConfigController().getConfigurationBool(LocacoesConfig.UtilizaEstabelecimentoSolicitante);
            ShowHideControl(this.le_estabelecimentosolicitante, !utilizaEstabelecimentoSolicitante);

            // Layout items are addressed by row and control index. With a requesting
            // establishment, items 1 and 2 of row 1 span 4 columns each. Without one, item 1 spans
            // all 8 columns.
            if (utilizaEstabelecimentoSolicitante)
            {
                (this.LayoutViewEdit.Rows[1].Controls[1].Item as DevExpress.XtraLayout.BaseLayoutItem).OptionsTableLayoutItem.ColumnSpan = 4;
                (this.LayoutViewEdit.Rows[1].Controls[2].Item as DevExpress.XtraLayout.BaseLayoutItem).OptionsTableLayoutItem.ColumnSpan = 4;
            }
            else
            {
                (this.LayoutViewEdit.Rows[1].Controls[1].Item as DevExpress.XtraLayout.BaseLayoutItem).OptionsTableLayoutItem.ColumnSpan = 8;
            }

            // For transfer operations the client lookup is narrowed. Earlier conditions are
            // cleared first, so filters never stack across record changes.
            if (a_entity.AreaNegocio != null && NegocioSrv.OperacaoDeTransferencia(a_entity.AreaNegocio))
            {
                // A financially responsible establishment filters by the record's documento.
                // Otherwise the whole entity is passed to the branch-client condition.
                if (a_entity.AreaNegocio.estabelecimento_responsavel_financeiro)
                {
                    this.ClienteLookup.ClearConditions();
                    this.ClienteLookup.PushCondition(ClienteSrv.ConditionClientesFiliaisEstabelecimento(a_entity.documento));
                    this.ClienteLookup.Refresh();
                }
                else
                {
                    this.ClienteLookup.ClearConditions();
                    this.ClienteLookup.PushCondition(ClienteSrv.ConditionClientesFiliais(a_entity));
                    this.ClienteLookup.Refresh();
                }
            }

            // The value-type combo resets to its first entry on every record change.
            this.cb_tipoValor.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads the post-processing summary rows only for a saved record while the post-processing
        /// tab is visible. Rows of type TituloAntecipado are left out.
        /// </summary>
        private void Refresh_Resumo_PosProcessamento(NegocioEntity a_entity)
        {
            if (this.grid_resumo != null && this.tp_geral_resumo_pos.PageVisible && !a_entity.KeyIsNull())
            {
                var resumos = new YodaRepository<ResumoPedidoEntity>(true).RetriveAll(x => x.negocio == a_entity.documento
                                                                                    && x.tipo != TipoLinhaResumo.TituloAntecipado, n => n.documentogerado);

                // The record is reloaded by id, and its area's flags decide which summary rows to
                // filter out.
                var negocioOriginal = Controller.RetriveByID(a_entity);

                if (!negocioOriginal.AreaNegocio.processa_primeira_locacao)
                {
                    // Unless the area processes the first rental, first-recurrence title and
                    // activation-note rows are dropped.
                    resumos = resumos.Where(x => x.tipo != TipoLinhaResumo.Titulo1Recorrencia && x.tipo != TipoLinhaResumo.NotaAtivacao).ToList();
                }

                // Areas that use equipment transfer also drop information-sheet and other rows.
                if (negocioOriginal.AreaNegocio.usa_transf_equipamento)
                    resumos = resumos.Where(x => x.tipo != TipoLinhaResumo.FichaInformacao && x.tipo != TipoLinhaResumo.Outros).ToList();

                this.grid_resumo.UpdateUI(() =>
                {
                    // The data source is cleared before the new list is assigned, so the grid
                    // drops its previous binding before taking the filtered rows.
                    this.grid_resumo.DataSource = null;
                    this.grid_resumo.DataSource = resumos;
                    this.grid_resumo.Refresh();
                });
            }
        }
    }
}
