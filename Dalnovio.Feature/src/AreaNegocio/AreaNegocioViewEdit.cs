/*
 * Provides the edit form for an AreaNegocioEntity record, shown under the caption "Tipo de
 * Negócio", on the Yoda view framework. CreateComponents builds the DevExpress editors and wires
 * their handlers. ConfigureLookups wraps the search editors in typed lookups, which
 * RegisterDetailsConstraints then filters. GetLayout places every control on a grid of rows, and
 * Bind ties each control or lookup to an entity property by name. Saving, updating and deleting go
 * through one AreaNegocioController once GetValidator's rules pass. Checkbox handlers keep related
 * settings consistent, and a permission read at construction can switch off the save and remove
 * buttons.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Financeiro;
using Dalnovio.Feature.NotaEletronica;
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.AreaNegocio
{
    /// <summary>
    /// Overrides the YodaViewEdit hooks for AreaNegocioEntity. Most members are either editors (le_
    /// search editors, te_ text boxes, ck_/ce_ checkboxes) or the lookups built on top of them.
    /// Lookups stay null until ConfigureLookups runs. Editors stay null until CreateComponents
    /// runs.
    /// </summary>
    public class AreaNegocioViewEdit : YodaViewEdit<AreaNegocioEntity>
    {
        /// <summary>
        /// The one controller for this view, created in the constructor. GetController hands it out
        /// and RegisterRequestsActions sends insert, update and delete to it. Layout editing does
        /// not use it; it creates its own short-lived controller instead.
        /// </summary>
        private AreaNegocioController Controller { get; set; }

        /// <summary>
        /// Holds the AlterarTipoNegocio permission for the Pedidos module, checked once in the
        /// constructor. ConfigPermissoes reads it to decide whether save and remove may stay
        /// enabled.
        /// </summary>
        private bool PodeAlterarTipoNegocio { get; set; }

        /// <summary>
        /// Wraps le_operacaonotaeletronica and its text box and is bound to Operacao. It has the
        /// same type as the return lookup below; RegisterDetailsConstraints tells the two apart
        /// with sinal 0 here and sinal 1 there.
        /// </summary>
        private OperacaoNotaEletronicaViewLookup OperacaoNotaEletronicaLookup { get; set; }

        /// <summary>
        /// Return-operation lookup, bound to OperacaoRetorno. It differs from
        /// OperacaoNotaEletronicaLookup only in the sinal value pushed as a constraint.
        /// </summary>
        private OperacaoNotaEletronicaViewLookup OperacaoNotaEletronicaEntradaLookup { get; set; }

        /// <summary>
        /// Has no constraints of its own in RegisterDetailsConstraints and is bound to
        /// OperacaoOrdemServico.
        /// </summary>
        private OperacaoOrdemServicoViewLookup OperacaoOrdemServicoLookup { get; set; }

        private ModeloContratoViewLookup ModeloContratoLookup { get; set; }

        /// <summary>
        /// Filtered to tipo 1 and bound to TabelaDePreco.
        /// </summary>
        private TabelaDePrecoViewLookup TabelaDePrecoLookup { get; set; }

        /// <summary>
        /// Also filtered to tipo 1, through a different lookup type, and bound to
        /// TabelaDePrecoEntrega.
        /// </summary>
        private TabelaPrecoDeEntregaViewLookup TabelaDePrecoEntregaLookup { get; set; }

        /// <summary>
        /// One of three RateioPadraoViewLookup instances, along with the avaria and itens de
        /// montagem ones. Each is limited to the grupo empresarial of the current database session.
        /// </summary>
        private RateioPadraoViewLookup RateioPadraoLookup { get; set; }

        /// <summary>
        /// Bound to FormaPagamento and labelled on the form as the payment form for renewals.
        /// </summary>
        private FormaPagamentoViewLookup FormaPagamentoLookup { get; set; }

        /// <summary>
        /// Bound to FormaPagamento_NaoRecorrente and labelled on the form as the payment form for
        /// the first rental.
        /// </summary>
        private FormaPagamentoViewLookup FormaPagamento_NaoRecorrente_Lookup { get; set; }

        /// <summary>
        /// The only layout lookup limited to the FaturaLocacao report folder. The contract, ficha,
        /// folha de rosto and AF lookups all use the PropostaV2 folder instead.
        /// </summary>
        private Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup Layout_FaturaLookup { get; set; }

        /// <summary>
        /// Wraps le_documenttemplate together with te_documenttemplate and is bound to
        /// DocumentTemplate.
        /// </summary>
        private DocumentTemplateViewLookup DocumentTemplateLookup { get; set; }

        /// <summary>
        /// Category lookup over le_categoria and te_categoria, bound to CategoriaAreaNegocio.
        /// </summary>
        private CategoriaAreaNegocioViewLookup CategoriaAreaNegocioLook { get; set; }

        /// <summary>
        /// EditarLayoutContrato reads the current selection of this lookup to choose which layout
        /// to open.
        /// </summary>
        private Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup Layout_ContratoLookup { get; set; }
        /// <summary>
        /// EditarLayoutAF reads this lookup. It is created last in ConfigureLookups and is
        /// constrained to the same PropostaV2 folder as the contract layouts.
        /// </summary>
        private Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup Layout_AFLookup { get; set; }

        /// <summary>
        /// Read by EditarLayoutProposta, the handler behind btn_editar_layout_proposta, which opens
        /// the layout under ModulosIntegracao.Ficha.
        /// </summary>
        private Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup Layout_FichaLookup { get; set; }

        /// <summary>
        /// Read by EditarLayoutFolhaRosto, which opens the layout under
        /// ModulosIntegracao.FolhaRosto.
        /// </summary>
        private Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup Layout_FolhaRostoLookup { get; set; }

        /// <summary>
        /// Unlike the other apportionment lookups, this one uses RateioPadraoFreteViewLookup. It
        /// also gets the grupo empresarial constraint.
        /// </summary>
        private RateioPadraoFreteViewLookup RateioPadraoFreteLookup { get; set; }

        /// <summary>
        /// Same type as RateioPadraoLookup, wrapping le_RateioPadraoAvaria, and bound to
        /// RateioPadraoAvaria.
        /// </summary>
        private RateioPadraoViewLookup RateioPadraoAvariaLookup { get; set; }

        #region Components

        /// <summary>
        /// GetValidator requires this field and te_descricao to be non-null and non-empty, except
        /// on delete.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }

        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        /// <summary>
        /// Search editor; ConfigureLookups passes it, together with the text box below, to one
        /// OperacaoNotaEletronicaViewLookup, and the lookup drives both controls.
        /// </summary>
        private SearchLookUpEdit le_operacaonotaeletronica { get; set; }
        private DevExpress.XtraEditors.TextEdit te_operacaonotaeletronica { get; set; }

        /// <summary>
        /// Pair for the return operation; this pair sits on its own layout row directly below the
        /// sale operation pair.
        /// </summary>
        private SearchLookUpEdit le_operacaonotaeletronica_entrada { get; set; }
        private DevExpress.XtraEditors.TextEdit te_operacaonotaeletronica_entrada { get; set; }

        private SearchLookUpEdit le_operacaoordemservico { get; set; }
        /// <summary>
        /// Combo whose items come from the FormaAutorizacao enum, bound to formaautorizacao. While
        /// transfer or venda de ativos is checked, it is disabled together with the
        /// ConfigsSemTransfEquipamento checkboxes. Their Click handlers also reset it to null.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cb_formaAutorizacao { get; set; }
        private DevExpress.XtraEditors.TextEdit te_operacaoordemservico { get; set; }

        private SearchLookUpEdit le_modelocontrato { get; set; }
        private DevExpress.XtraEditors.TextEdit te_modelocontrato { get; set; }

        private SearchLookUpEdit le_tabela_de_preco { get; set; }
        private DevExpress.XtraEditors.TextEdit te_tabela_de_preco { get; set; }

        private SearchLookUpEdit le_tabela_de_preco_entrega { get; set; }
        private DevExpress.XtraEditors.TextEdit te_tabela_de_preco_entrega { get; set; }

        /// <summary>
        /// Placed on the form only when UsaPaciente is true. It is still always bound, and it is
        /// always part of the ConfigsSemTransfEquipamento list.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ce_utilizapaciente { get; set; }

        private DevExpress.XtraEditors.CheckEdit ce_complementacontrato { get; set; }

        private DevExpress.XtraEditors.CheckEdit ce_processa_primeira_renovacao { get; set; }

        /// <summary>
        /// Has no companion text box, so ConfigureLookups builds its lookup with null as the second
        /// editor.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_rateiopadrao { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_formapagamento { get; set; }

        private DevExpress.XtraEditors.TextEdit te_formapagamento { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_formapagamento_naorecorrente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_formapagamento_naorecorrente { get; set; }

        private DevExpress.XtraEditors.CheckEdit ce_processa_primeira_locacao { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_documenttemplate { get; set; }

        private DevExpress.XtraEditors.TextEdit te_documenttemplate { get; set; }

        /// <summary>
        /// Fatura layout selector. It has no edit button beside it, unlike the four layout
        /// selectors that follow it on the form.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_layout_impressao_fatura { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_usavencimentomodelocontrato { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_usarecorrenciapropriaitenscontrato { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_usatrocaprestador { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_crianota { get; set; }

        /// <summary>
        /// Bound to podegerarfaturatituloaberto.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_podegerarfaturatituloaberto { get; set; }

        /// <summary>
        /// GetValidator treats a null or Guid.Empty id_estabelecimento as missing, except on
        /// delete.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_estabelecimento { get; set; }

        private EstabelecimentoViewLookup EstabelecimentoLookup { get; set; }

        private SearchLookUpEdit le_rateio_item_montagem { get; set; }

        private RateioPadraoViewLookup RateioItemMontagemLookup { get; set; }

        /// <summary>
        /// Bound to the property podesercomplementado, which is spelled differently from this
        /// control's name.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_podesercomplentado { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_gerarprorataaocriarretirada { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_emitefaturalocacaoautomaticamente { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_utilizaformato_contratomesano { get; set; }

        /// <summary>
        /// Bound to the entity property informa_familia, not to a property named after categoria.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_informa_categoria { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_usa_projeto { get; set; }
        private DevExpress.XtraEditors.CheckEdit ck_usa_aditivo { get; set; }

        /// <summary>
        /// Category pair, laid out in the first row next to te_codigo. te_categoria is not placed
        /// on the grid by GetLayout.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_categoria { get; set; }
        private DevExpress.XtraEditors.TextEdit te_categoria { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_usa_entrega_parcial { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_usa_complemento { get; set; }

        //Aprimoramento do Painel Operacional
        private DevExpress.XtraEditors.SearchLookUpEdit le_layout_impressao_contrato { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_layout_impressao_af { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_layout_impressao_ficha { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_layout_impressao_folha_rosto { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_gerar_titulo_periodo { get; set; }

        /// <summary>
        /// Each of the four edit buttons reads the layout chosen in the lookup to its left. It then
        /// opens that layout in the editor for one ModulosIntegracao value.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_editar_layout_contrato { get; set; }

        /// <summary>
        /// Clicking this opens the Ficha layout from Layout_FichaLookup under
        /// ModulosIntegracao.Ficha.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_editar_layout_proposta { get; set; }

        private DevExpress.XtraEditors.SimpleButton btn_editar_layout_af { get; set; }

        private DevExpress.XtraEditors.SimpleButton btn_editar_layout_folha_rosto { get; set; }

        /// <summary>
        /// Gerar itens não recorrentes ao processar pedido?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_gerar_itens_nao_recorrentes { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_configurar_item_como_variavel { get; set; }

        /// <summary>
        /// Calcular frete na retirada?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_calcular_frete_retirada { get; set; }

        /// <summary>
        /// Wrapped by RateioPadraoFreteViewLookup and laid out in the second row, between the
        /// default and avaria apportionment selectors.
        /// </summary>
        private SearchLookUpEdit le_RateioPadraoFrete { get; set; }

        //Aprimoramento do Painel Operacional 09/12/2015

        /// <summary>
        /// Utiliza Modalidade de Pagamento?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_modalidadedepagamento_texto { get; set; }

        //Aprimoramento do Painel Operacional 22/12/2015

        /// <summary>
        /// Utiliza Gestão de Avaria?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_gestaoavaria { get; set; }

        //Aprimoramento do Painel Operacional 29/12/2015

        /// <summary>
        /// Utiliza Montagem?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_itemmontagem { get; set; }

        /// <summary>
        /// Utiliza início de referência?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_dia_inicio_referencia { get; set; }

        /// <summary>
        /// Dia início de referência.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit se_dia_inicio_referencia { get; set; }

        /// <summary>
        /// Labelled on the form as full charge for closings shorter than a month, and bound to
        /// usacobrancaminima. It is separate from ck_cobranca_integral.
        /// ck_gerar_itens_nao_recorrentes disables it while that box is checked.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usacobrancaminima { get; set; }

        /// <summary>
        /// Utiliza Tipo Valor?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_tipovalor { get; set; }

        //<- Atributo incluido para Locações 3.1
        /// <summary>
        /// usa_modelocontrato?   
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_modelocontrato { get; set; }

        /// <summary>
        /// Service code selector. RegisterDetailsConstraints limits it to entries whose tipo is
        /// bigger than 1000.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_codigoservico { get; set; }

        private Dalnovio.Feature.CodigoServico.CodigoServicoViewLookup CodigoServicoLookup { get; set; }

        private SearchLookUpEdit le_RateioPadraoAvaria { get; set; }

        /// <summary>
        /// Kept mutually exclusive with ck_venda_de_ativos by their handlers. Checking either box
        /// disables the ConfigsSemTransfEquipamento checkboxes and cb_formaAutorizacao.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_usa_transferencia_equipamentos { get; set; }

        /// <summary>
        /// Set by whichever of the two exclusive boxes changes. When that box goes on, this one
        /// becomes false and disabled. When that box goes off, this one becomes true and enabled.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_estabelecimento_responsavel_financeiro { get; set; }

        /// <summary>
        /// Partner of ck_usa_transferencia_equipamentos. While this box is checked, the other box
        /// is disabled and unchecked.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_venda_de_ativos { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_permite_desprocessar_pedido_faturado { get; set; }

        /// <summary>
        /// Realiza sempre cobrança integral?
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ck_cobranca_integral { get; set; }

        #endregion Components

        /// <summary>
        /// Filled from configuration in CreateComponents and read by GetLayout. CreateComponents
        /// must therefore run first; otherwise the field is still false, and the paciente row and
        /// its extra grid row are left out.
        /// </summary>
        private bool UsaPaciente;

        /// <summary>
        /// Only sets up the controller and the permission flag. The editors, lookups and layout are
        /// created by the overridden hooks.
        /// </summary>
        public AreaNegocioViewEdit()
            : base()
        {
            this.Controller = new AreaNegocioController();
            // The permission is evaluated once, here. The result is applied to the buttons at the
            // end of CreateComponents.
            PodeAlterarTipoNegocio = new AcessoPerfilUsuarioController().TemPermissao(ModuloAcessoPerfilUsuario.Pedidos, OperacaoAcessoPerfilUsuario.AlterarTipoNegocio);
        }

        /// <summary>
        /// Returns the instance created in the constructor, so the base view and this class share
        /// one controller.
        /// </summary>
        public override YodaController<AreaNegocioEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// Creates every editor and subscribes the handlers that link checkboxes. ConfigureLookups
        /// reads the le_ and te_ fields, so they must exist before it runs. The method ends by
        /// applying the save and remove permission.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);

            le_operacaonotaeletronica = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_operacaonotaeletronica = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_operacaonotaeletronica_entrada = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_operacaonotaeletronica_entrada = LayoutControlComponentDesigner.TextEdit().Create(false);


            le_operacaoordemservico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_operacaoordemservico = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_modelocontrato = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_modelocontrato = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_tabela_de_preco = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_tabela_de_preco = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_tabela_de_preco_entrega = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_tabela_de_preco_entrega = LayoutControlComponentDesigner.TextEdit().Create(false);

            ce_utilizapaciente = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_complementacontrato = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_processa_primeira_renovacao = LayoutControlComponentDesigner.CheckEdit().Create();

            ce_processa_primeira_locacao = LayoutControlComponentDesigner.CheckEdit().Create();

            // Items are generated from the FormaAutorizacao enum. The combo starts empty until
            // Bind supplies formaautorizacao.
            cb_formaAutorizacao = LayoutControlComponentDesigner.ComboBox().Create<FormaAutorizacao>(false, true);

            le_rateiopadrao = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_formapagamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_formapagamento = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_formapagamento_naorecorrente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_formapagamento_naorecorrente = LayoutControlComponentDesigner.TextEdit().Create(false);

            le_layout_impressao_fatura = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_documenttemplate = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Unlike the other companion text boxes, this one and te_categoria are created with
            // true instead of false.
            te_documenttemplate = LayoutControlComponentDesigner.TextEdit().Create(true);

            #region Componentes Para Aprimoramento do Painel Operacional

            ck_usavencimentomodelocontrato = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_usarecorrenciapropriaitenscontrato = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_usatrocaprestador = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_crianota = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_podegerarfaturatituloaberto = LayoutControlComponentDesigner.CheckEdit().Create();

            le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_rateio_item_montagem = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            ck_podesercomplentado = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_gerarprorataaocriarretirada = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_emitefaturalocacaoautomaticamente = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_utilizaformato_contratomesano = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_informa_categoria = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_usa_projeto = LayoutControlComponentDesigner.CheckEdit().Create();
            ck_usa_aditivo = LayoutControlComponentDesigner.CheckEdit().Create();

            le_categoria = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_categoria = LayoutControlComponentDesigner.TextEdit().Create(true);

            ck_usa_entrega_parcial = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_usa_complemento = LayoutControlComponentDesigner.CheckEdit().Create();

            le_layout_impressao_contrato = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_layout_impressao_af = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_layout_impressao_ficha = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_layout_impressao_folha_rosto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            ck_gerar_titulo_periodo = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_gerar_itens_nao_recorrentes = LayoutControlComponentDesigner.CheckEdit().Create();
            // Enables and disables two other checkboxes; see
            // ck_gerar_itens_nao_recorrentes_CheckedChanged.
            ck_gerar_itens_nao_recorrentes.CheckedChanged += ck_gerar_itens_nao_recorrentes_CheckedChanged;

            ck_configurar_item_como_variavel = LayoutControlComponentDesigner.CheckEdit().Create();

            #endregion Componentes Para Aprimoramento do Painel Operacional

            ck_calcular_frete_retirada = LayoutControlComponentDesigner.CheckEdit().Create();

            #region Aprimoramento do modulo 09/12/2015

            ck_usa_modalidadedepagamento_texto = LayoutControlComponentDesigner.CheckEdit().Create();

            #endregion Aprimoramento do modulo 09/12/2015

            #region Aprimoramento do modulo 22/12/2015

            ck_usa_gestaoavaria = LayoutControlComponentDesigner.CheckEdit().Create();

            #endregion Aprimoramento do modulo 22/12/2015

            #region Aprimoramento do modulo 29/12/2015 Itens de Montagem

            ck_usa_itemmontagem = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_usa_dia_inicio_referencia = LayoutControlComponentDesigner.CheckEdit().Create();
            // Controls whether se_dia_inicio_referencia is editable and resets its value each time
            // it changes.
            ck_usa_dia_inicio_referencia.CheckedChanged += ck_usa_dia_inicio_referencia_CheckedChanged;

            se_dia_inicio_referencia = LayoutControlComponentDesigner.SpinEdit().Create();
            // The 1 to 28 range matches GetValidator, which rejects a day of 0 or above 28 when
            // usainicioreferencia is true. The two-character limit allows at most a two-digit day.
            se_dia_inicio_referencia.Properties.MinValue = 1;
            se_dia_inicio_referencia.Properties.MaxValue = 28;
            LayoutControlComponentDesigner.SpinEdit().SetAsInteger(se_dia_inicio_referencia);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(se_dia_inicio_referencia, 2);

            #endregion Aprimoramento do modulo 29/12/2015 Itens de Montagem

            ck_usa_modelocontrato = LayoutControlComponentDesigner.CheckEdit().Create();
            ck_usa_tipovalor = LayoutControlComponentDesigner.CheckEdit().Create();
            // Tipo valor gates dia início de referência. Unchecking tipo valor also unchecks dia
            // início, and that box's own handler then runs as well.
            ck_usa_tipovalor.CheckedChanged += ck_usa_tipovalor_CheckedChanged;

            ck_usa_transferencia_equipamentos = LayoutControlComponentDesigner.CheckEdit().Create();
            // Two events are handled. CheckedChanged sets the enabled state and the exclusive
            // partner. Click clears the listed options, and Click is raised by a user's click, not
            // by setting Checked in code.
            ck_usa_transferencia_equipamentos.CheckedChanged += Ck_usa_transferencia_equipamentos_CheckedChanged;
            ck_usa_transferencia_equipamentos.Click += Ck_usa_transferencia_equipamentos_Click;

            ck_estabelecimento_responsavel_financeiro = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_venda_de_ativos = LayoutControlComponentDesigner.CheckEdit().Create();
            // Mirrors the transfer box: CheckedChanged handles locking, and Click handles clearing
            // when a user clicks.
            ck_venda_de_ativos.CheckedChanged += Ck_venda_de_ativos_CheckedChanged;
            ck_venda_de_ativos.Click += Ck_venda_de_ativos_CheckedChanged_Click;

            ck_permite_desprocessar_pedido_faturado = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_cobranca_integral = LayoutControlComponentDesigner.CheckEdit().Create();

            ck_usacobrancaminima = LayoutControlComponentDesigner.CheckEdit().Create();

            // The default is false.ToString(), which is "False". bool.Parse accepts only true or
            // false text, ignoring case, so any other stored value throws here.
            UsaPaciente = bool.Parse(new ConfiguracoesController().getConfiguration(LocacoesConfig.UtilizaPaciente,false.ToString(), Aplicacoes.dalvanixLocacoes));

            // All four edit buttons share the same edit icon and differ only in their Click
            // handler.
            btn_editar_layout_contrato = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().EditButton(), true);
            btn_editar_layout_contrato.Click += EditarLayoutContrato;

            btn_editar_layout_proposta = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().EditButton(), true);
            btn_editar_layout_proposta.Click += EditarLayoutProposta;

            btn_editar_layout_af = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().EditButton(), true);
            btn_editar_layout_af.Click += EditarLayoutAF;

            btn_editar_layout_folha_rosto = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().EditButton(), true);
            btn_editar_layout_folha_rosto.Click += EditarLayoutFolhaRosto;
            
            // Frete and avaria apportionment editors, wrapped later by their lookups in
            // ConfigureLookups.
            le_RateioPadraoFrete = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_RateioPadraoAvaria = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            le_rateio_item_montagem = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            // Service code editor, wrapped by CodigoServicoViewLookup with no companion text box.
            le_codigoservico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            // Called last, after every editor exists. It can only turn the base view's save and
            // remove buttons off.
            ConfigPermissoes();
        }

        /// <summary>
        /// Handles a user click on the transfer box. If the box is unchecked when this runs, all 26
        /// options and the authorization combo are cleared, so their earlier values are not
        /// restored.
        /// </summary>
        private void Ck_usa_transferencia_equipamentos_Click(object sender, EventArgs e)
        {
            if (!ck_usa_transferencia_equipamentos.Checked)
            {
                // ToList is needed because ForEach is a List method. Setting a listed box to false
                // also raises that box's own CheckedChanged, which runs the
                // ck_gerar_itens_nao_recorrentes and ck_usa_tipovalor handlers.
                ConfigsSemTransfEquipamento().ToList().ForEach(ck => ck.Checked = false);
                cb_formaAutorizacao.EditValue = null;
            }
        }
        /// <summary>
        /// Locks the options while transfer is on. Example: checking the box disables the 26 listed
        /// checkboxes and the combo, sets the estabelecimento flag false and disables it, and
        /// disables and unchecks venda de ativos. Unchecking reverses the enabled states and sets
        /// the estabelecimento flag to true.
        /// </summary>
        private void Ck_usa_transferencia_equipamentos_CheckedChanged(object sender, EventArgs e)
        {            
            ConfigsSemTransfEquipamento().ToList().ForEach(ck => ck.Enabled = !ck_usa_transferencia_equipamentos.Checked);
            cb_formaAutorizacao.Enabled = !ck_usa_transferencia_equipamentos.Checked;

            ck_estabelecimento_responsavel_financeiro.Enabled = ck_usa_transferencia_equipamentos.Checked;
            // The net result is that the estabelecimento flag is the opposite of transfer, both in
            // its value and in whether it is enabled.
            ck_estabelecimento_responsavel_financeiro.EditValue = !ck_usa_transferencia_equipamentos.Checked;
            ck_estabelecimento_responsavel_financeiro.Enabled = !ck_usa_transferencia_equipamentos.Checked;

            ck_venda_de_ativos.Enabled = !ck_usa_transferencia_equipamentos.Checked;
            // Venda de ativos is unchecked on every change of transfer. If it was checked, its own
            // CheckedChanged runs next and reapplies the locks from its side.
            ck_venda_de_ativos.Checked = false;
        }

        /// <summary>
        /// Same clearing as the transfer Click handler, but driven by venda de ativos: when it is
        /// unchecked on a user click, the 26 options and the combo are reset.
        /// </summary>
        private void Ck_venda_de_ativos_CheckedChanged_Click(object sender, EventArgs e)
        {
            if (!ck_venda_de_ativos.Checked)
            {
                ConfigsSemTransfEquipamento().ToList().ForEach(ck => ck.Checked = false);
                cb_formaAutorizacao.EditValue = null;
            }
        }
        /// <summary>
        /// Mirror of the transfer handler. While venda de ativos is on, the options and combo are
        /// disabled, the estabelecimento flag is false and disabled, and transfer is disabled.
        /// </summary>
        private void Ck_venda_de_ativos_CheckedChanged(object sender, EventArgs e)
        {
            ConfigsSemTransfEquipamento().ToList().ForEach(ck => ck.Enabled = !ck_venda_de_ativos.Checked);
            cb_formaAutorizacao.Enabled = !ck_venda_de_ativos.Checked;

            ck_estabelecimento_responsavel_financeiro.Enabled = ck_venda_de_ativos.Checked;
            ck_estabelecimento_responsavel_financeiro.EditValue = !ck_venda_de_ativos.Checked;
            ck_estabelecimento_responsavel_financeiro.Enabled = !ck_venda_de_ativos.Checked;
            ck_usa_transferencia_equipamentos.Enabled = !ck_venda_de_ativos.Checked;
            // Transfer is unchecked on every change here. If it was checked, the transfer
            // CheckedChanged runs in turn.
            ck_usa_transferencia_equipamentos.Checked = false;
        }
        /// <summary>
        /// Builds a new array of 26 option checkboxes on each call, for the two exclusive boxes to
        /// lock or clear. ck_crianota, ck_usa_entrega_parcial, ck_usa_gestaoavaria,
        /// ck_permite_desprocessar_pedido_faturado and ck_cobranca_integral are not in it. The
        /// estabelecimento flag and the two exclusive boxes are handled separately.
        /// ce_utilizapaciente is in it even when its row is not laid out.
        /// </summary>
        private IEnumerable<CheckEdit> ConfigsSemTransfEquipamento()
        {
            return new CheckEdit[] {
                                        ce_utilizapaciente,
                                        ce_complementacontrato,
                                        ce_processa_primeira_renovacao,
                                        ce_processa_primeira_locacao,
                                        ck_usavencimentomodelocontrato,
                                        ck_podegerarfaturatituloaberto,
                                        ck_podesercomplentado,
                                        ck_gerarprorataaocriarretirada,
                                        ck_emitefaturalocacaoautomaticamente,
                                        ck_utilizaformato_contratomesano,
                                        ck_informa_categoria,
                                        ck_usa_projeto,
                                        ck_usa_aditivo,
                                        ck_usa_complemento,
                                        ck_gerar_titulo_periodo,
                                        ck_gerar_itens_nao_recorrentes,
                                        ck_configurar_item_como_variavel,
                                        ck_calcular_frete_retirada,
                                        ck_usa_modalidadedepagamento_texto,
                                        ck_usa_itemmontagem,
                                        ck_usa_tipovalor,
                                        ck_usa_modelocontrato,
                                        ck_usarecorrenciapropriaitenscontrato,
                                        ck_usa_dia_inicio_referencia,
                                        ck_usacobrancaminima,
                                        ck_usatrocaprestador
                                    };
        }

        /// <summary>
        /// Requires a layout to be chosen in the contract lookup; otherwise it shows an alert and
        /// stops. The chosen entity's layoutrelatorio id is converted to text and passed with
        /// ModulosIntegracao.Contrato.
        /// </summary>
        private void EditarLayoutContrato(object sender, EventArgs e)
        {
            if (Layout_ContratoLookup.GetCurrent() == null)
            {
                GUI.AlertMessage("Escolha o layout ao lado antes de editar");
                return;
            }
            string layout = ((Layout_ImpressaoEntity)Layout_ContratoLookup.GetCurrent()).layoutrelatorio.ToString();
            EditarLayoutPropostaContrato(ModulosIntegracao.Contrato, layout);
        }

        /// <summary>
        /// Same flow as the contract button, using Layout_AFLookup and ModulosIntegracao.AF.
        /// </summary>
        private void EditarLayoutAF(object sender, EventArgs e)
        {
            if (Layout_AFLookup.GetCurrent() == null)
            {
                GUI.AlertMessage("Escolha o layout ao lado antes de editar");
                return;
            }
            string layout = ((Layout_ImpressaoEntity)Layout_AFLookup.GetCurrent()).layoutrelatorio.ToString();
            EditarLayoutPropostaContrato(ModulosIntegracao.AF, layout);
        }

        /// <summary>
        /// Same flow as the contract button, using Layout_FolhaRostoLookup and
        /// ModulosIntegracao.FolhaRosto.
        /// </summary>
        private void EditarLayoutFolhaRosto(object sender, EventArgs e)
        {
            if (Layout_FolhaRostoLookup.GetCurrent() == null)
            {
                GUI.AlertMessage("Escolha o layout ao lado antes de editar");
                return;
            }
            string layout = ((Layout_ImpressaoEntity)Layout_FolhaRostoLookup.GetCurrent()).layoutrelatorio.ToString();
            EditarLayoutPropostaContrato(ModulosIntegracao.FolhaRosto, layout);
        }

        /// <summary>
        /// Shared by all four edit buttons. It opens the given layout through a new
        /// AreaNegocioController, which the using block disposes once EditarPropostaCRM returns.
        /// The view's own Controller is left untouched.
        /// </summary>
        private void EditarLayoutPropostaContrato(ModulosIntegracao a_modulo, string a_layout)
        {
            using (var controller = new AreaNegocioController())
            {
                controller.EditarPropostaCRM(a_modulo, a_layout);
            }
        }

        /// <summary>
        /// Although named for the proposta, this handler reads Layout_FichaLookup and opens the
        /// layout as ModulosIntegracao.Ficha.
        /// </summary>
        private void EditarLayoutProposta(object sender, EventArgs e)
        {
            if (Layout_FichaLookup.GetCurrent() == null)
            {
                GUI.AlertMessage("Escolha o layout ao lado antes de editar");
                return;
            }
            string layout = ((Layout_ImpressaoEntity)Layout_FichaLookup.GetCurrent()).layoutrelatorio.ToString();

            EditarLayoutPropostaContrato(ModulosIntegracao.Ficha, layout);

        }

        /// <summary>
        /// Reserves rows, then fills them from top to bottom. NewItem takes the control, a starting
        /// column and a span on a 12-column row. Example: a lookup at 1,4 plus its text box at 5,8
        /// covers columns 1 to 12, and four items at 1, 4, 7 and 10 with span 3 also fill one row.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {

            // 52 is the number of rows added unconditionally below: 17 in the first chain and 35
            // in the second. The paciente row makes 53. Adding or removing a GetRow below means
            // changing this number to match.
            int count = 52;
            //Utiliza paciente faz o CheckBox aparecer entao aumentamos o numero de linhas para poder trabalhar no layout;
            if (UsaPaciente)
            {
                count += 1;
            }

            this.LayoutViewEdit.AddRows(count);
            // The first chain creates 17 rows. They hold identification and service code, the four
            // apportionment selectors, the description, the operation, contract and price pairs,
            // both payment forms, the five layout selectors (four with edit buttons), and the
            // document template.
            this.LayoutViewEdit

                .GetRow()
                    .NewItem(this.te_codigo, 1, 3)
                        .SetItemText("Código")
                    .BackToRow()
                    .NewItem(this.le_categoria, 4, 3)
                        .SetItemText("Categoria")
                    .BackToRow()
                    .NewItem(this.le_estabelecimento, 7, 3)
                        .SetItemText("Estabelecimento")
                    .BackToRow().NewItem(this.le_codigoservico, 10, 3).SetItemText("Código Serviço")
                    .BackToRow()
                .BackToLayoutControl()

                //------------------------------------------------------
                .GetRow()
                    .NewItem(this.le_rateiopadrao, 1, 3)
                        .SetItemText("Rateio Padrão")
                    .BackToRow()
                    .NewItem(this.le_RateioPadraoFrete, 4, 3)
                        .SetItemText("Rateio Padrão - Frete")
                    .BackToRow()
                    .NewItem(this.le_RateioPadraoAvaria, 7, 3)
                        .SetItemText("Rateio Padrão Avaria")
                    .BackToRow()
                    .NewItem(this.le_rateio_item_montagem, 10, 3)
                        .SetItemText("Rateio Padrão Itens Montagem")
                .BackToRow()
                .BackToLayoutControl()
                //------------------------------------------------------

                .GetRow()
                    .NewItem(this.te_descricao, 1, 12)
                        .SetItemText("Descrição")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_operacaonotaeletronica, 1, 4)
                        .SetItemText("Operação de pedido de venda")
                    .BackToRow()
                    .NewItem(this.te_operacaonotaeletronica, 5, 8)
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_operacaonotaeletronica_entrada, 1, 4)
                        .SetItemText("Operação de pedido de Retorno")
                    .BackToRow()
                    .NewItem(this.te_operacaonotaeletronica_entrada, 5, 8)
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_operacaoordemservico, 1, 4)
                        .SetItemText("Operação de Ordem de Serviço")
                    .BackToRow()
                    .NewItem(this.te_operacaoordemservico, 5, 8)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_modelocontrato, 1, 4)
                        .SetItemText("Modelo de contrato")
                    .BackToRow()
                    .NewItem(this.te_modelocontrato, 5, 8)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_tabela_de_preco, 1, 4)
                        .SetItemText("Tabela de Preço")
                    .BackToRow()
                    .NewItem(this.te_tabela_de_preco, 5, 8)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_tabela_de_preco_entrega, 1, 4)
                        .SetItemText("Tabela de Preço Entrega")
                    .BackToRow()
                    .NewItem(this.te_tabela_de_preco_entrega, 5, 8)
                .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.le_formapagamento_naorecorrente, 1, 4)
                        .SetItemText("Forma de Pagamento - 1ª Locaçao")
                    .BackToRow()
                    .NewItem(this.te_formapagamento_naorecorrente, 5, 8)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_formapagamento, 1, 4)
                        .SetItemText("Forma de Pagamento - Renovação")
                    .BackToRow()
                    .NewItem(this.te_formapagamento, 5, 8)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_layout_impressao_fatura, 1, 4)
                        .SetItemText("Layout - Fatura")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_layout_impressao_contrato, 1, 4)
                        .SetItemText("Layout - Contrato")
                    .BackToRow()
                    .NewItem(this.btn_editar_layout_contrato, 5, 3, 1, false)
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_layout_impressao_ficha, 1, 4)
                        .SetItemText("Layout - Ficha")
                    .BackToRow()
                    .NewItem(this.btn_editar_layout_proposta, 5, 3, 1, false)
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_layout_impressao_af, 1, 4)
                        .SetItemText("Layout - Autorização Fornecimento")
                    .BackToRow()
                    .NewItem(this.btn_editar_layout_af, 5, 3, 1, false)
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_layout_impressao_folha_rosto, 1, 4)
                        .SetItemText("Layout - Folha de Rosto")
                    .BackToRow()
                    .NewItem(this.btn_editar_layout_folha_rosto, 5, 3, 1, false)
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.le_documenttemplate, 1, 4)
                        .SetItemText("Template de Contrato")
                    .BackToRow()
                    .NewItem(this.te_documenttemplate, 5, 8)
                .BackToRow()
                .BackToLayoutControl();

            // The paciente checkbox is placed only when the configuration enables it, keeping the
            // row count in step with the earlier count += 1.
            if (UsaPaciente)
            {
                this.LayoutViewEdit.GetRow()
                    .NewItem(this.ce_utilizapaciente, 1)
                        .SetItemText("Utiliza paciente?")
                        .BackToRow()
                .BackToLayoutControl();
            }

            // The second chain creates 35 rows, one control each. Most are checkboxes in column 1.
            // The day spin spans 2 columns and the authorization combo spans 4. The last call,
            // Build, completes the layout.
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.ce_complementacontrato, 1)
                        .SetItemText("Complementa contrato?")
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ce_processa_primeira_renovacao, 1)
                        .SetItemText("Processar primeira renovação?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                        .NewItem(this.ce_processa_primeira_locacao, 1)
                            .SetItemText("Processar primeira locação?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_usavencimentomodelocontrato, 1)
                        .SetItemText("Usa vencimento do Modelo de Contrato?")
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_crianota, 1)
                        .SetItemText("Cria nota?")
                    .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_podegerarfaturatituloaberto, 1)
                        .SetItemText("Pode gerar fatura com título aberto")
                    .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_podesercomplentado, 1)
                        .SetItemText("Pode ser complementado?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_gerarprorataaocriarretirada, 1)
                        .SetItemText("Gera Pró-rata ao criar a retirada?")
                    .BackToRow()
                .BackToLayoutControl()
                
                .GetRow()
                    .NewItem(this.ck_emitefaturalocacaoautomaticamente, 1)
                        .SetItemText("Emite Fatura Automaticamente?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_utilizaformato_contratomesano, 1)
                        .SetItemText("Utiliza formato CONTRATO+MM+AAAA no título?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_informa_categoria, 1)
                        .SetItemText("Informar categoria de produtos no pedido?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_projeto, 1)
                        .SetItemText("Utiliza Projeto?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_aditivo, 1)
                        .SetItemText("Utiliza aditivo de contrato?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_usa_entrega_parcial, 1)
                        .SetItemText("Utiliza entrega parcial do ativo?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_complemento, 1)
                        .SetItemText("Utiliza complemento de proposta?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                        .NewItem(this.ck_gerar_titulo_periodo, 1)
                            .SetItemText("Utiliza geração de título por período?")
                            .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                        .NewItem(this.ck_gerar_itens_nao_recorrentes, 1)
                            .SetItemText("Gerar itens não recorrentes ao processar pedido?")
                            .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                        .NewItem(this.ck_configurar_item_como_variavel, 1)
                            .SetItemText("Pode configurar item como variável?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_calcular_frete_retirada, 1, 6)
                        .SetItemText("Calcular frete na retirada?")
                        .BackToRow()
                .BackToLayoutControl()


                .GetRow()
                    .NewItem(this.ck_usa_modalidadedepagamento_texto, 1, 6)
                        .SetItemText("Utiliza modalidade de pagamento?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_gestaoavaria, 1, 6)
                        .SetItemText("Utiliza Gestão de Avaria?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_itemmontagem, 1, 6)
                        .SetItemText("Utiliza Montagem?")
                        .BackToRow()
                .BackToLayoutControl()
                                

                .GetRow()
                    .NewItem(this.ck_usa_tipovalor, 1, 6)
                        .SetItemText("Utiliza Tipo Valor no Pedido?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_modelocontrato, 1, 6)//<- Atributo incluido para Locações 3.1
                        .SetItemText("Utiliza Modelo de Contrato no Pedido?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usarecorrenciapropriaitenscontrato, 1)
                        .SetItemText("Usa recorrência própria nos itens do contrato?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_dia_inicio_referencia, 1, 6)
                        .SetItemText("Usa dia início de referência?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.se_dia_inicio_referencia, 1, 2)
                        .SetItemText("Dia referência")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.cb_formaAutorizacao, 1, 4)
                        .SetItemText("Forma de autorização do contrato")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usacobrancaminima, 1, 6)
                        .SetItemText("Cobrança integral em encerramentos inferiores a um mês?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usatrocaprestador, 1)
                        .SetItemText("Habilita Troca de Prestador")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_usa_transferencia_equipamentos, 1)
                        .SetItemText("Transferência de Equipamentos")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_estabelecimento_responsavel_financeiro, 1)
                        .SetItemText("Usa Estabelecimento como Resp. Financeiro")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_venda_de_ativos, 1)
                        .SetItemText("Venda de Ativos?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_permite_desprocessar_pedido_faturado, 1)
                        .SetItemText("Permite Desprocessar Pedido Faturado?")
                        .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(this.ck_cobranca_integral, 1)
                        .SetItemText("Realiza sempre cobrança integral?")
                        .BackToRow()
                .BackToLayoutControl()
                .Build();

            // Returns the same LayoutViewEdit instance that the rows were added to.
            return this.LayoutViewEdit;

        }

        /// <summary>
        /// While non-recurring items are generated, the minimum charge and the own-recurrence
        /// options are disabled but keep their current values. A box that was checked stays checked
        /// and cannot be changed until this box is cleared.
        /// </summary>
        private void ck_gerar_itens_nao_recorrentes_CheckedChanged(object sender, EventArgs e)
        {
            if (ck_gerar_itens_nao_recorrentes.Checked)
            {
                ck_usacobrancaminima.Enabled = false;
                ck_usarecorrenciapropriaitenscontrato.Enabled = false;
            }
            else
            {
                ck_usacobrancaminima.Enabled = true;
                ck_usarecorrenciapropriaitenscontrato.Enabled = true;
            }
        }

        /// <summary>
        /// The day is editable only when the flag is on, and its text is overwritten on every
        /// toggle: 1 when turned on, 0 when turned off. Example: a day of 15 becomes 0 when
        /// unchecked and 1 when checked again.
        /// </summary>
        private void ck_usa_dia_inicio_referencia_CheckedChanged(object sender, EventArgs e)
        {
            se_dia_inicio_referencia.Enabled = ck_usa_dia_inicio_referencia.Checked;

            if (se_dia_inicio_referencia.Enabled)
            {
                se_dia_inicio_referencia.Text = "1";
            }
            else
            {
                se_dia_inicio_referencia.Text = "0";
            }
        }
        /// <summary>
        /// Dia início de referência can only be turned on with tipo valor. Unchecking tipo valor
        /// forces it off, and its handler then disables the day spin and writes 0.
        /// </summary>
        private void ck_usa_tipovalor_CheckedChanged(object sender, EventArgs e)
        {
            ck_usa_dia_inicio_referencia.Enabled = ck_usa_tipovalor.Checked;

            if (!ck_usa_dia_inicio_referencia.Enabled)
            {
                ck_usa_dia_inicio_referencia.Checked = false;
            }
        }

        /// <summary>
        /// Adds search filters to lookups that ConfigureLookups assigns. Those lookups are null
        /// before it runs. Values are passed as delegates: session lookups are resolved when the
        /// delegate is invoked, while the folder ids are fetched once here and captured.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            var operacao = new OperacaoNotaEletronicaEntity();
            // The two operation lookups share objetivodaoperacao 1 and differ only in sinal, 0 for
            // sale and 1 for return.
            this.OperacaoNotaEletronicaLookup.PushConstraint("sinal", () => 0, true).PushConstraint("objetivodaoperacao", () => 1, true);
            this.OperacaoNotaEletronicaEntradaLookup.PushConstraint("sinal", () => 1, true).PushConstraint("objetivodaoperacao", () => 1, true);

            var tabeladepreco = new TabelaDePrecoEntity();
            // Both price table lookups are restricted to tipo 1.
            this.TabelaDePrecoLookup.PushConstraint("tipo", () => 1, true);

            var tabelapreco_entrega = new TabelaPrecoDeEntregaEntity();
            this.TabelaDePrecoEntregaLookup.PushConstraint("tipo", () => 1, true);

            var rateiopadrao = new RateioPadraoEntity();
            // This lookup and the frete, itens de montagem and avaria lookups below read
            // GrupoEmpresarial.Id from the current database session each time their delegate runs.
            this.RateioPadraoLookup.PushConstraint("grupoempresarial", () => SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id, true);

            var rp_frete = new RateioPadraoEntity();
            this.RateioPadraoFreteLookup.PushConstraint("grupoempresarial", () => SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id, true);

            var rp_itens_montagem = new RateioPadraoEntity();
            this.RateioItemMontagemLookup.PushConstraint("grupoempresarial", () => SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id, true);

            var rp_avaria = new RateioPadraoEntity();
            this.RateioPadraoAvariaLookup.PushConstraint("grupoempresarial", () => SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial.Id, true);

            var layout_c = new Layout_ImpressaoEntity();
            var folder_c = new LayoutRelatorioFolderEntity();

            // Finds the report folder named FaturaLocacao and restricts the fatura layout lookup
            // to that folder's id. The repository query runs each time this method is called.
            var lookup_folder = new YodaRepository<LayoutRelatorioFolderEntity>(false).RetriveOne(x =>x.nome== "FaturaLocacao");
            int folder_id_fatura = lookup_folder.layoutrelatoriofolder;
            this.Layout_FaturaLookup.PushConstraint("folderid", () => folder_id_fatura, true);

            //Contratos
            var lookup_folder_contrato = new YodaRepository<LayoutRelatorioFolderEntity>(false).RetriveOne(x => x.nome == "PropostaV2");
            int folder_id_contrato = lookup_folder_contrato.layoutrelatoriofolder;
            // A single PropostaV2 folder id serves the contract, ficha and folha de rosto lookups,
            // and the AF lookup further down.
            this.Layout_ContratoLookup.PushConstraint("folderid", () => folder_id_contrato, true);
            this.Layout_FichaLookup.PushConstraint("folderid", () => folder_id_contrato, true);
            this.Layout_FolhaRostoLookup.PushConstraint("folderid", () => folder_id_contrato, true);

            var codigoservico = new Dalnovio.Feature.CodigoServico.CodigoServicoEntity();
            // This adds a condition object instead of a constraint: tipo must be bigger than 1000,
            // with the bound given as the text "1000".
            this.CodigoServicoLookup.PushCondition(new YodaExpConditionBiggerThan<Dalnovio.Feature.CodigoServico.CodigoServicoEntity>("tipo", "1000"));

            this.Layout_AFLookup.PushConstraint("folderid", () => folder_id_contrato, true);

            // Adds a second filter for the grupo empresarial on top of the folder constraints just
            // pushed.
            FiltraLayoutsPorGrupoEmpresarial();
        }

        /// <summary>
        /// Narrows the five layout lookups to layouts that the current grupo empresarial may see.
        /// With no current group it returns early, and the lookups keep only their folder filter.
        /// </summary>
        private void FiltraLayoutsPorGrupoEmpresarial()
        {
            var currentGE = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();

            if (currentGE is null)
                return;

            // Os layouts com id_grupoempresarial(GE)
            // null devem ser exibidos para todas as GE.
            var layoutsSubQuery = $@"(select l.layoutrelatorio
                                        from ns.layoutsrelatorios l
                                       where l.id_grupoempresarial = {currentGE.id.ToQuotedStr()}
                                          or l.id_grupoempresarial is null
                                       union
                                      select x.layout::int
                                        from crm.negociosoperacoes n
                                       cross join lateral (values
                                              (n.layout_impressao),
                                              (n.layout_impressao_resumida),
                                              (n.layout_impressao_orcamento),
                                              (n.layout_impressao_outros),
                                              (n.layout_os_saida),
                                              (n.layout_os_retirada),
                                              (n.layout_fatura_locacao::bigint),
                                              (n.layout_impressao_af::bigint),
                                              (n.layout_impressao_folha_rosto::bigint)
                                            ) as x(layout)
                                       where n.id_grupoempresarial = {currentGE.id.ToQuotedStr()}
                                         and x.layout is not null
                                         and x.layout <> 0)";

            // The subquery above allows layout ids that belong to the current group or have a null
            // group. It unions these with every non-null, non-zero id found in nine layout columns
            // of that group's crm.negociosoperacoes rows. The casts give the VALUES list one type,
            // and union removes duplicates. Example: a layout of another group is listed only if
            // one of this group's operations references it.
            var lookups = new[] {
                Layout_FaturaLookup,
                Layout_ContratoLookup,
                Layout_FichaLookup,
                Layout_FolhaRostoLookup,
                Layout_AFLookup
            };

            foreach (var lookup in lookups)
            {
                // Skips any lookup that has not been assigned.
                if (lookup is object)
                {
                    // The condition is layoutrelatorio IN the subquery, with the subquery passed
                    // as SQL text.
                    lookup.PushCondition(new YodaExpConditionIn<Layout_ImpressaoEntity>("layoutrelatorio", layoutsSubQuery));
                }
            }
        }

        /// <summary>
        /// Binds each control or lookup to an entity property named by a string. The compiler does
        /// not check these strings, so renaming an entity property requires changing the matching
        /// string here. Lookups are bound instead of their le_ and te_ editors.
        /// </summary>
        public override void Bind(AreaNegocioEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_descricao, "descricao");

            this.BindTo(this.OperacaoNotaEletronicaLookup, "Operacao");
            this.BindTo(this.OperacaoNotaEletronicaEntradaLookup, "OperacaoRetorno");
            this.BindTo(this.OperacaoOrdemServicoLookup, "OperacaoOrdemServico");
            this.BindTo(this.ModeloContratoLookup, "ModeloContrato");
            this.BindTo(this.TabelaDePrecoLookup, "TabelaDePreco");

            this.BindTo(this.ce_complementacontrato, "complementacontrato");
            // Bound even when UsaPaciente keeps the checkbox off the form.
            this.BindTo(this.ce_utilizapaciente, "utilizapaciente");
            this.BindTo(this.ce_processa_primeira_renovacao, "processa_primeira_renovacao");
            this.BindTo(this.ce_processa_primeira_locacao, "processa_primeira_locacao");
            // Ties the enum combo to formaautorizacao. The transfer and venda Click handlers can
            // reset it to null.
            this.BindTo(this.cb_formaAutorizacao, "formaautorizacao");
            this.BindTo(this.TabelaDePrecoEntregaLookup, "TabelaDePrecoEntrega");
            this.BindTo(this.RateioPadraoLookup, "RateioPadrao");
            this.BindTo(this.FormaPagamentoLookup, "FormaPagamento");
            this.BindTo(this.FormaPagamento_NaoRecorrente_Lookup, "FormaPagamento_NaoRecorrente");

            this.BindTo(this.Layout_FaturaLookup, "Layout_Impressao_Fatura");
            this.BindTo(this.DocumentTemplateLookup, "DocumentTemplate");

            #region Paineloperacional 3.1
            this.BindTo(this.ck_usavencimentomodelocontrato, "usavencimentomodelocontrato");

            this.BindTo(this.ck_crianota, "crianota");

            this.BindTo(this.ck_podegerarfaturatituloaberto, "podegerarfaturatituloaberto");

            this.BindTo(this.EstabelecimentoLookup, "Estabelecimento");

            this.BindTo(this.RateioItemMontagemLookup, "RateioPadraoItemMontagem");

            this.BindTo(this.ck_podesercomplentado, "podesercomplementado");

            this.BindTo(this.ck_gerarprorataaocriarretirada, "gerarprorataaocriarretirada");

            this.BindTo(this.ck_emitefaturalocacaoautomaticamente, "emitefaturalocacaoautomaticamente");

            this.BindTo(this.ck_utilizaformato_contratomesano, "utilizaformato_contratomesano");

            // The property name informa_familia differs from the control's name.
            this.BindTo(this.ck_informa_categoria, "informa_familia");

            this.BindTo(this.ck_usa_projeto, "usa_projeto");

            this.BindTo(this.ck_usa_aditivo, "usa_aditivo");

            this.BindTo(this.CategoriaAreaNegocioLook, "CategoriaAreaNegocio");

            this.BindTo(this.ck_usa_entrega_parcial, "usa_entrega_parcial");

            this.BindTo(this.ck_usa_complemento, "usa_complemento");

            this.BindTo(this.Layout_ContratoLookup, "Layout_Impressao_Contrato");

            this.BindTo(this.Layout_FichaLookup, "Layout_Impressao_Ficha");

            this.BindTo(this.Layout_FolhaRostoLookup, "Layout_Impressao_FolhaRosto");

            this.BindTo(this.Layout_AFLookup, "Layout_Impressao_AF");

            this.BindTo(this.ck_gerar_titulo_periodo, "gerar_titulo_periodo");

            this.BindTo(this.ck_gerar_itens_nao_recorrentes, "gerar_itens_nao_recorrentes");

            this.BindTo(this.ck_configurar_item_como_variavel, "configurar_item_como_variavel");

            this.BindTo(this.ck_calcular_frete_retirada, "calcular_frete_retirada");

            this.BindTo(this.RateioPadraoFreteLookup, "RateioPadraoFrete");
            #endregion

            #region Aprimoramento do modulo 09/12/2015
            this.BindTo(this.ck_usa_modalidadedepagamento_texto, "usa_modalidadedepagamento_texto");
            #endregion Aprimoramento do modulo 09/12/2015

            #region Aprimoramento do modulo 22/12/2015
            this.BindTo(this.ck_usa_gestaoavaria, "usa_gestaoavaria");
            #endregion Aprimoramento do modulo 22/12/2015

            #region Aprimoramento do modulo 29/12/2015  Itens de Montagem
            this.BindTo(this.ck_usa_itemmontagem, "usa_itemmontagem");
            // The flag and the day are bound to separate properties. GetValidator checks them
            // together, and the handlers keep the day at 0 while the flag is off.
            this.BindTo(this.ck_usa_dia_inicio_referencia, "usainicioreferencia");
            this.BindTo(this.se_dia_inicio_referencia, "diainicioreferencia");
            #endregion Aprimoramento do modulo 29/12/2015  Itens de Montagem

            this.BindTo(this.ck_usacobrancaminima, "usacobrancaminima");

            //<- Atributos incluidos para Locações 3.1
            this.BindTo(this.ck_usa_tipovalor, "usatipovalor");
            this.BindTo(this.ck_usa_modelocontrato, "usamodelocontrato");
            this.BindTo(this.ck_usarecorrenciapropriaitenscontrato, "usarecorrenciapropriaitenscontrato");
            this.BindTo(this.ck_usatrocaprestador, "usatrocaprestador");
            // The service code lookup carries the tipo above 1000 condition from
            // RegisterDetailsConstraints.
            this.BindTo(this.CodigoServicoLookup, "CodigoServico");

            this.BindTo(this.RateioPadraoAvariaLookup, "RateioPadraoAvaria");

            // These three bindings are the properties that the two exclusive checkbox handlers
            // keep in step.
            this.BindTo(ck_usa_transferencia_equipamentos, "usa_transf_equipamento");
            this.BindTo(ck_estabelecimento_responsavel_financeiro, "estabelecimento_responsavel_financeiro");
            this.BindTo(ck_venda_de_ativos, "venda_de_ativos");

            // Not part of ConfigsSemTransfEquipamento, so transfer and venda de ativos neither
            // lock nor clear it.
            this.BindTo(ck_permite_desprocessar_pedido_faturado, "permite_desprocessar_pedido_faturado");

            this.BindTo(ck_cobranca_integral, "cobranca_integral");

        }

        /// <summary>
        /// Maps each auto-save rule to a controller call. The sender is cast with as, so a sender
        /// of any other type reaches the controller as null.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent(a_sender => Controller.Insert(a_sender as AreaNegocioEntity), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent(a_sender => Controller.Update(a_sender as AreaNegocioEntity), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent(a_sender => Controller.Delete(a_sender as AreaNegocioEntity), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Adds rules to the base validator except on Delete, so a record with empty fields can
        /// still be deleted. Each predicate returns true when the entity is invalid. Example: with
        /// usainicioreferencia true, a day of 0 triggers the first day message and 29 triggers the
        /// second; with the flag false, the day is not checked.
        /// </summary>
        public override YodaValidator<AreaNegocioEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var ret = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Only null or empty text fails, so a code made only of spaces passes this rule.
                ret.Push(this.te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                ret.Push(this.te_descricao, x => x.descricao == null || x.descricao == string.Empty, "A descrição é obrigatória");
                // Fails for a null id_estabelecimento and also for Guid.Empty.
                ret.Push(this.le_estabelecimento, x => x.id_estabelecimento == null || x.id_estabelecimento == Guid.Empty, "O Estabelecimento é obrigatório");
                ret.Push(this.se_dia_inicio_referencia, x => x.usainicioreferencia == true && x.diainicioreferencia == 0, "O Dia de início da referência não pode ser zero.");
                ret.Push(this.se_dia_inicio_referencia, x => x.usainicioreferencia == true && x.diainicioreferencia > 28, "O Dia de início da referência não pode ser maior que 28.");
            }

            return ret;
        }

        /// <summary>
        /// Wraps the editors from CreateComponents in typed lookups. Where the second editor is
        /// null, the lookup has no description box. Every lookup that RegisterDetailsConstraints,
        /// FiltraLayoutsPorGrupoEmpresarial and Bind use is assigned here.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.OperacaoNotaEletronicaLookup = new OperacaoNotaEletronicaViewLookup(this, this.le_operacaonotaeletronica, this.te_operacaonotaeletronica);
            this.OperacaoNotaEletronicaEntradaLookup = new OperacaoNotaEletronicaViewLookup(this, this.le_operacaonotaeletronica_entrada, this.te_operacaonotaeletronica_entrada);
            this.OperacaoOrdemServicoLookup = new OperacaoOrdemServicoViewLookup(this, this.le_operacaoordemservico, this.te_operacaoordemservico);
            this.ModeloContratoLookup = new ModeloContratoViewLookup(this, this.le_modelocontrato, this.te_modelocontrato);
            this.TabelaDePrecoLookup = new TabelaDePrecoViewLookup(this, this.le_tabela_de_preco, this.te_tabela_de_preco);
            this.TabelaDePrecoEntregaLookup = new TabelaPrecoDeEntregaViewLookup(this, this.le_tabela_de_preco_entrega, this.te_tabela_de_preco_entrega);

            // Has no description text box, like the layout, estabelecimento, frete, avaria,
            // montagem and service code lookups.
            this.RateioPadraoLookup = new RateioPadraoViewLookup(this, this.le_rateiopadrao, null);

            this.FormaPagamentoLookup = new FormaPagamentoViewLookup(this, this.le_formapagamento, this.te_formapagamento);
            this.FormaPagamento_NaoRecorrente_Lookup = new FormaPagamentoViewLookup(this, this.le_formapagamento_naorecorrente, this.te_formapagamento_naorecorrente);

            this.Layout_FaturaLookup = new Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup(this, this.le_layout_impressao_fatura, null);

            this.DocumentTemplateLookup = new DocumentTemplateViewLookup(this, this.le_documenttemplate, this.te_documenttemplate);

            #region Painel Operacional 3.1
            // Wraps le_estabelecimento, the control GetValidator marks when no estabelecimento is
            // set.
            this.EstabelecimentoLookup = new EstabelecimentoViewLookup(this, this.le_estabelecimento, null);

            this.RateioItemMontagemLookup = new RateioPadraoViewLookup(this, this.le_rateio_item_montagem, null);

            this.CategoriaAreaNegocioLook = new CategoriaAreaNegocioViewLookup(this, this.le_categoria, this.te_categoria);

            this.Layout_ContratoLookup = new Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup(this, this.le_layout_impressao_contrato, null);

            this.Layout_FichaLookup = new Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup(this, this.le_layout_impressao_ficha, null);

            this.Layout_FolhaRostoLookup = new Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup(this, this.le_layout_impressao_folha_rosto, null);
            #endregion

            #region Aprimoramento do modulo 09/12/2015
            this.RateioPadraoFreteLookup = new RateioPadraoFreteViewLookup(this, this.le_RateioPadraoFrete, null);
            #endregion Aprimoramento do modulo 09/12/2015

            this.CodigoServicoLookup = new Dalnovio.Feature.CodigoServico.CodigoServicoViewLookup(this, this.le_codigoservico, null);

            this.RateioPadraoAvariaLookup = new RateioPadraoViewLookup(this, this.le_RateioPadraoAvaria, null);

            // Assigned last, after the other layout lookups. It is still filtered to the
            // PropostaV2 folder and by grupo empresarial, like the others.
            this.Layout_AFLookup = new Dalnovio.Feature.Relatorios.Layout_ImpressaoViewLookup(this, this.le_layout_impressao_af, null);
        }

        /// <summary>
        /// Can only disable buttons: one that is already disabled stays disabled, and an enabled
        /// one takes the permission value. Example: without the permission, both save and remove
        /// end up disabled; with it, they keep their current state.
        /// </summary>
        private void ConfigPermissoes()
        {
            if (this.LayoutView.sb_save.Enabled) this.LayoutView.sb_save.Enabled = PodeAlterarTipoNegocio;
            if (this.LayoutView.sb_remove.Enabled) this.LayoutView.sb_remove.Enabled = PodeAlterarTipoNegocio;

        }

        /// <summary>
        /// Caption that the base view shows for this edit form.
        /// </summary>
        public override string GetCaption()
        {
            return "Tipo de Negócio";
        }
    }
}
