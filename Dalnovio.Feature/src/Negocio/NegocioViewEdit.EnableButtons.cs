/*
 * Decides which editors, buttons, tab pages and detail grids of the business edit form can be
 * used. It bases this on the business area state and, when there is no state, on the record's
 * historico and aditivo flags. EnableButtons takes one of three paths: a state whose name marks it
 * closed, any other state, or no state at all. Every path first assigns the form's
 * PedidoProcessado member and then sets controls directly. Controls a path does not mention keep
 * whatever value an earlier call gave them, so the result can depend on the sequence of calls.
 */
namespace Dalnovio.Feature.Negocio
{
    using Dalnovio.Feature.AreaNegocio;
    using Dalnovio.Framework.Yoda;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTab;
    using DevExpress.XtraGrid.Views.Grid;
    using System.Windows.Forms;

    public partial class NegocioViewEdit : YodaViewEdit<NegocioEntity> 
    {
        /// <summary>
        /// The negocio argument is only read when AreaNegocioEstado is null, so it may be null only
        /// when a state is supplied.
        /// </summary>
        private void EnableButtons(AreaNegocioEstadoEntity AreaNegocioEstado, NegocioEntity negocio)
        {
            string estadoStr = "";

            // A null state sends control to the last branch, where the record's own historico and
            // aditivo flags decide.
            if (AreaNegocioEstado != null)
            {
                estadoStr = AreaNegocioEstado.nome;
                // This is exact, case-sensitive string equality, so a state named "cancelado" or
                // "Finalizado " does not match and falls through to the else branch.
                if (estadoStr == "Cancelado" || estadoStr == "Processado" || estadoStr == "Finalizado")
                {
                    // A state matched by name counts as processed without calling PedidoFechado.
                    PedidoProcessado = true;

                    // The items grid gets both its enablebuttons flag and an EnableButtons call
                    // with the same value, and double-click is turned off through
                    // DisableDoubleClick.
                    this.ItemViewDetail.enablebuttons = false;
                    this.ItemViewDetail.EnableButtons(false);
                    this.ItemViewDetail.DisableDoubleClick();

                    // The assembly grid turns off double-click by setting NotSetDoubleClick to
                    // true rather than by calling DisableDoubleClick.
                    this.ItemMontagemViewDetail.enablebuttons = false;
                    this.ItemMontagemViewDetail.EnableButtons(false);
                    this.ItemMontagemViewDetail.NotSetDoubleClick = true;

                    this.tp_emails.PageEnabled = false;

                    // Save and remove on the layout are disabled only in this closed path and in
                    // the historico path (save only); other paths set them back to true.
                    this.LayoutView.sb_save.Enabled = false;
                    this.LayoutView.sb_remove.Enabled = false;
                    
                    this.EtapaProjetoViewDetail.enablebuttons = false;
                    this.EtapaProjetoViewDetail.EnableButtons(false);

                    this.btn_aplicar_desconto.Enabled = false;
                    this.sb_cria_versao.Enabled = false;

                    // Header fields such as establishment, area, client, project, number and
                    // contract are locked here. The else branch below does not unlock most of
                    // them.
                    this.le_estabelecimento.Enabled = false;
                    this.le_estabelecimentosolicitante.Enabled = false;
                    this.le_areanegocio.Enabled = false;
                    this.le_pessoafisica.Enabled = false;
                    this.le_cliente.Enabled = false;
                    this.le_projeto.Enabled = false;
                    this.te_numero.Enabled = false;
                    this.te_contrato.Enabled = false;
                    this.ck_autorizacao_pendente.Enabled = false;
                    this.cb_tipoValor.Enabled = false;
                    this.le_modelocontrato.Enabled = false;
                    this.se_dia_inicio_referencia.Enabled = false;
                    this.ck_gerar_titulo_periodo.Enabled = false;
                    this.ck_itens_variaveis.Enabled = false;
                    this.te_nome_obra.Enabled = false;

                    // The installments detail is the last part locked, so every detail grid of the
                    // form ends up disabled in this path.
                    this.ParcelaViewBrowserEditDetail.enablebuttons = false;
                    this.ParcelaViewBrowserEditDetail.EnableButtons(false);
                }
                else
                {
                    // For any other state name, PedidoFechado decides whether the order counts as
                    // processed. That result drives only the items grid, its double-click, the
                    // e-mails tab and the client lookup below.
                    PedidoProcessado = PedidoFechado(AreaNegocioEstado);

                    // Example: if PedidoFechado returns true, the items grid gets false,
                    // double-click is disabled and the e-mails tab is hidden from use. If it
                    // returns false, all three are re-enabled.
                    this.ItemViewDetail.enablebuttons = !PedidoProcessado;
                    this.ItemViewDetail.EnableButtons(!PedidoProcessado);
                    if (PedidoProcessado)
                        this.ItemViewDetail.DisableDoubleClick();
                    else
                        this.ItemViewDetail.NotSetDoubleClick = false;

                    this.tp_emails.PageEnabled = !PedidoProcessado;

                    // The assembly grid is re-enabled here whatever PedidoProcessado is, and so
                    // are the project-stage grid, the installments grid and save and remove.
                    this.ItemMontagemViewDetail.enablebuttons = true;
                    this.ItemMontagemViewDetail.EnableButtons(true);
                    this.ItemMontagemViewDetail.NotSetDoubleClick = false;

                    this.LayoutView.sb_save.Enabled = true;
                    this.LayoutView.sb_remove.Enabled = true;

                    this.EtapaProjetoViewDetail.enablebuttons = true;
                    this.EtapaProjetoViewDetail.EnableButtons(true);

                    // The discount button is always disabled in this path, even when the order is
                    // not processed.
                    this.btn_aplicar_desconto.Enabled = false;
                    this.le_cliente.Enabled = !PedidoProcessado;
                    // Fields such as le_estabelecimento, le_areanegocio, le_projeto, te_numero,
                    // te_contrato and sb_cria_versao are not set in this branch and keep their
                    // earlier state.
                    this.ck_autorizacao_pendente.Enabled = true;
                    this.cb_tipoValor.Enabled = true;
                    this.le_modelocontrato.Enabled = true;
                    this.se_dia_inicio_referencia.Enabled = true;
                    this.ck_gerar_titulo_periodo.Enabled = true;
                    this.ck_itens_variaveis.Enabled = true;
                    this.te_nome_obra.Enabled = true;

                    this.ParcelaViewBrowserEditDetail.enablebuttons = true;
                    this.ParcelaViewBrowserEditDetail.EnableButtons(true);
                }
            }
            else
            {
                // With no state the order is treated as not processed, and all detail grids start
                // out enabled before the historico and aditivo flags are looked at.
                PedidoProcessado = false;
                this.ItemViewDetail.enablebuttons = true;
                this.ItemViewDetail.EnableButtons(true);
                this.ItemViewDetail.NotSetDoubleClick = false;

                this.ItemMontagemViewDetail.enablebuttons = true;
                this.ItemMontagemViewDetail.EnableButtons(true);

                this.tp_emails.PageEnabled = true;

                this.LayoutView.sb_save.Enabled = true;
                this.LayoutView.sb_remove.Enabled = true;
                this.EtapaProjetoViewDetail.enablebuttons = true;
                this.EtapaProjetoViewDetail.EnableButtons(true);

                this.ParcelaViewBrowserEditDetail.enablebuttons = true;
                this.ParcelaViewBrowserEditDetail.EnableButtons(true);

                // This is the first read of negocio; a null negocio here throws
                // NullReferenceException.
                if (negocio.AreaNegocio != null)
                    this.le_cliente.Enabled = true;

                // A record that is neither historico nor aditivo is fully editable, including
                // lookups, search buttons, dates, discount, versioning, process and cancel.
                if (!negocio.historico && !negocio.aditivo)
                {
                    this.le_estabelecimento.Enabled = true;
                    this.le_estabelecimentosolicitante.Enabled = true;
                    this.le_areanegocio.Enabled = true;
                    this.le_cliente.Enabled = true;
                    this.le_projeto.Enabled = true;
                    this.le_pessoafisica.Enabled = true;
                    this.bt_projetosearch.Enabled = true;
                    this.bt_clientesearch.Enabled = true;
                    this.bt_pacientesearch.Enabled = true;
                    this.de_inicio.Enabled = true;
                    this.de_validade.Enabled = true;
                    this.de_datadeentrega.Enabled = true;
                    this.cb_periodo.Enabled = true;
                    this.ce_valordeentrega.Enabled = true;
                    this.de_conclusao.Enabled = true;
                    this.te_contrato.Enabled = true;
                    this.btn_aplicar_desconto.Enabled = true;
                    this.te_numero.Enabled = true;
                    this.le_tabela_preco_de_entrega.Enabled = true;
                    this.le_formapagamentoprimeiralocacao.Enabled = true;
                    this.le_vendedor.Enabled = true;
                    this.ce_comissao.Enabled = true;
                    this.me_observacaodeentrega.Enabled = true;
                    this.te_cepconsultafrete.Enabled = true;
                    this.te_nome_obra.Enabled = true;

                    // The detail grids are enabled again here even though the lines above already
                    // did so when the state was null.
                    this.LayoutView.sb_save.Enabled = true;
                    this.ItemViewDetail.enablebuttons = true;
                    this.ItemViewDetail.EnableButtons(true);

                    this.ItemMontagemViewDetail.enablebuttons = true;
                    this.ItemMontagemViewDetail.EnableButtons(true);

                    this.bt_produtoadd.Enabled = true;
                    this.le_tabela_de_preco.Enabled = true;

                    this.EtapaProjetoViewDetail.enablebuttons = true;
                    this.EtapaProjetoViewDetail.EnableButtons(true);

                    this.btn_processar.Enabled = true;
                    this.btn_cancelar.Enabled = true;
                    this.de_datavencimento.Enabled = true;
                    this.sb_cria_versao.Enabled = true;
                    this.ck_autorizacao_pendente.Enabled = true;
                    this.cb_tipoValor.Enabled = true;
                    this.le_modelocontrato.Enabled = true;
                    this.se_dia_inicio_referencia.Enabled = true;
                    this.ck_gerar_titulo_periodo.Enabled = true;
                    this.ck_itens_variaveis.Enabled = true;

                    this.ParcelaViewBrowserEditDetail.enablebuttons = true;
                    this.ParcelaViewBrowserEditDetail.EnableButtons(true);
                }
                else
                {
                    // Historico is tested first, so a record with both historico and aditivo set
                    // to true is handled as historico and made fully read-only.
                    if (negocio.historico)
                    {
                        this.sb_cria_versao.Enabled = false;
                        this.le_estabelecimento.Enabled = false;
                        this.le_areanegocio.Enabled = false;
                        this.sb_cria_versao.Enabled = false;
                        this.le_cliente.Enabled = false;
                        this.le_projeto.Enabled = false;
                        this.le_pessoafisica.Enabled = false;
                        this.bt_projetosearch.Enabled = false;
                        this.bt_clientesearch.Enabled = false;
                        this.bt_pacientesearch.Enabled = false;
                        this.de_inicio.Enabled = false;
                        this.de_validade.Enabled = false;
                        this.de_datadeentrega.Enabled = false;
                        this.cb_periodo.Enabled = false;
                        this.ce_valordeentrega.Enabled = false;
                        this.de_conclusao.Enabled = false;
                        this.te_contrato.Enabled = false;
                        this.btn_aplicar_desconto.Enabled = false;
                        this.te_numero.Enabled = false;
                        this.le_tabela_preco_de_entrega.Enabled = false;
                        this.le_formapagamentoprimeiralocacao.Enabled = false;
                        this.le_vendedor.Enabled = false;
                        this.ce_comissao.Enabled = false;
                        this.me_observacaodeentrega.Enabled = false;
                        this.te_cepconsultafrete.Enabled = false;
                        this.te_nome_obra.Enabled = false;

                        // Unlike the aditivo branch, this path also disables save, the items,
                        // assembly, stage and installments grids, and the add-product button.
                        this.LayoutView.sb_save.Enabled = false;
                        this.ItemViewDetail.enablebuttons = false;
                        this.ItemViewDetail.EnableButtons(false);

                        this.ItemMontagemViewDetail.enablebuttons = false;
                        this.ItemMontagemViewDetail.EnableButtons(false);

                        this.bt_produtoadd.Enabled = false;
                        this.le_tabela_de_preco.Enabled = false;

                        this.EtapaProjetoViewDetail.enablebuttons = false;
                        this.EtapaProjetoViewDetail.EnableButtons(false);

                        // Process and cancel are disabled so a historico record cannot change
                        // state from this form.
                        this.btn_processar.Enabled = false;
                        this.btn_cancelar.Enabled = false;
                        this.de_datavencimento.Enabled = false;
                        this.sb_cria_versao.Enabled = false;
                        this.ck_autorizacao_pendente.Enabled = false;
                        this.cb_tipoValor.Enabled = false;
                        this.le_modelocontrato.Enabled = false;
                        this.se_dia_inicio_referencia.Enabled = false;
                        this.ck_gerar_titulo_periodo.Enabled = false;
                        this.ck_itens_variaveis.Enabled = false;

                        this.ParcelaViewBrowserEditDetail.enablebuttons = false;
                        this.ParcelaViewBrowserEditDetail.EnableButtons(false);

                    }
                    else if (negocio.aditivo)
                    {
                        // An aditivo record keeps the detail grids and the save and remove buttons
                        // enabled from the start of this branch. Only the header and commercial
                        // fields are locked.
                        this.le_estabelecimento.Enabled = false;
                        this.le_areanegocio.Enabled = false;
                        this.sb_cria_versao.Enabled = false;
                        // The main form's title is replaced with fixed text, and no other path in
                        // this method sets it back.
                        this.LayoutView.MainForm.Text = "Aditivo de contrato ";
                        this.le_cliente.Enabled = false;
                        this.le_projeto.Enabled = false;
                        this.le_pessoafisica.Enabled = false;
                        this.bt_projetosearch.Enabled = false;
                        this.bt_clientesearch.Enabled = false;
                        // Process and cancel are disabled for an aditivo, as in the historico
                        // path.
                        this.btn_processar.Enabled = false;
                        this.btn_cancelar.Enabled = false;
                        this.bt_pacientesearch.Enabled = false;
                        this.de_inicio.Enabled = false;
                        this.de_validade.Enabled = false;
                        this.de_datadeentrega.Enabled = false;
                        this.cb_periodo.Enabled = false;
                        this.ce_valordeentrega.Enabled = false;
                        this.de_conclusao.Enabled = false;
                        this.te_contrato.Enabled = false;
                        this.te_numero.Enabled = false;
                        this.le_tabela_preco_de_entrega.Enabled = false;
                        this.le_formapagamentoprimeiralocacao.Enabled = false;
                        this.le_vendedor.Enabled = false;
                        this.ce_comissao.Enabled = false;
                        this.me_observacaodeentrega.Enabled = false;
                        this.te_cepconsultafrete.Enabled = false;

                        // The discount button stays enabled for an aditivo, while the fields
                        // around it are locked.
                        this.btn_aplicar_desconto.Enabled = true;

                        this.te_nome_obra.Enabled = false;
                        this.ck_autorizacao_pendente.Enabled = false;
                        this.cb_tipoValor.Enabled = false;
                        this.le_modelocontrato.Enabled = false;
                        this.se_dia_inicio_referencia.Enabled = false;
                        this.ck_gerar_titulo_periodo.Enabled = false;
                        // Le_estabelecimentosolicitante is not set in either the historico or the
                        // aditivo branch, so it keeps whatever value it had before.
                        this.ck_itens_variaveis.Enabled = false;
                    }
                }
            }
        }
    }
}
