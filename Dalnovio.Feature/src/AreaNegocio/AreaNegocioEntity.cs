/*
 * Describes one business-area configuration row in crm.negociosoperacoes. The row holds its code
 * and description, many behaviour flags, and nullable ids of operations, price tables,
 * apportionments, payment forms, print layouts and other records, most of them paired with a
 * navigation property. Yoda attributes drive how browsers group, order, filter and join it. Three
 * mapping methods turn the entity into API payloads for create, alter and delete, with Guid ids
 * converted to strings. PermiteParcelamento combines two nullable flags into a single yes/no
 * answer.
 */
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.AreaNegocio
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Dalnovio.Feature.Relatorios;
    using Dalnovio.Feature.NotaEletronica;
    using Dalnovio.Feature.OperacaoOrdemServico;
    using Dalnovio.Feature.Financeiro;
    using Dalnovio.Feature.Contrato;
    using Dalnovio.Feature.TabelaDePreco;
    using Dalnovio.Feature.CodigoServico;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.CoreApplication;

    /// <summary>
    /// Rows are scoped per business group through id_grupoempresarial in GrupoEmpresarial mode.
    /// List views default to ascending order by codigo, with an alternative ascending order by
    /// descricao, both compared as text.
    /// </summary>
    [Table("negociosoperacoes", Schema = "crm")]
    [YodaGroupMode(YodaGroupMode.GrupoEmpresarial, "id_grupoempresarial")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class AreaNegocioEntity : YodaEntity
    {
        // Primary key. Every mapping method below sends it as the string field areanegocio, and it
        // is the only value the delete payload carries.
        [Key]
        public System.Guid proposta_operacao { get; set; }

        // Shown under the caption "Código" and searchable; it is also the column of the default
        // ordering declared on the class.
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered]
        public string codigo { get; set; }

        // Searchable, and the column of the secondary "Por Descrição" ordering.
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered]
        public string descricao { get; set; }

        /// <summary>
        /// Operação que será aplicada nos itens no momento da geração do PV, a partir do contrato;.
        /// </summary>
        public Nullable<System.Guid> id_operacao_pv { get; set; }

        /// <summary>
        /// Operação que será preenchida no conteúdo fiscal dos itens no retorno da OS.
        /// </summary>
        public Nullable<System.Guid> id_operacao_retorno { get; set; }

        /// <summary>
        /// Operação que será aplicada na geração de OS de máquina
        /// Compra
        /// </summary>
        public Nullable<System.Guid> id_operacao_os { get; set; }

        // Plain flag copied unchanged into both the create and alter payloads, as are the other
        // non-nullable bool settings unless a comment below says otherwise.
        public bool gerarcontratoautorizado { get; set; }

        public bool tornarcampodescricaoobrigatorio { get; set; }

        public bool exigirresponsavellegal { get; set; }

        public bool utilizapaciente { get; set; }

        public bool complementacontrato { get; set; }

        // A null id reaches the API as an empty string, because Nullable<Guid>.ToString returns ""
        // when no value is set; the same applies to every nullable Guid this class maps.
        public Nullable<System.Guid> modelocontrato { get; set; }

        public Nullable<System.Guid> id_tabela_de_preco { get; set; }

        public bool processa_primeira_renovacao { get; set; }

        public Nullable<System.Guid> id_tabela_de_preco_entrega { get; set; }

        // One of four ids pointing at RateioPadraoEntity, alongside rateiopadraofrete,
        // rateiopadraoavaria and rateioitemmontagem, each with its own navigation.
        public Nullable<System.Guid> rateiopadrao { get; set; }

        // Navigated as FormaPagamento; the non-recurring id below points at the same entity type
        // through FormaPagamento_NaoRecorrente.
        public Nullable<System.Guid> formapagamentoservicosrecorrentes { get; set; }

        public Nullable<System.Guid> formapagamentoservicosnaorecorrentes { get; set; }

        public bool processa_primeira_locacao { get; set; }

        // Layout ids are nullable ints rather than Guids, and the mappings copy them as int? with
        // no string conversion.
        public Nullable<int> layout_os_saida { get; set; }

        public Nullable<int> layout_os_retirada { get; set; }

        public Nullable<System.Guid> id_templatedefault { get; set; }

        public Nullable<int> layout_fatura_locacao { get; set; }

        public bool usavencimentomodelocontrato { get; set; }

        /// <summary>
        /// Propriedade de regra de negócio que define se deverá ser gerada nota a partir do documento a receber.
        /// </summary>
        public bool crianota { get; set; }

        public bool podegerarfaturatituloaberto { get; set; }

        /// <summary>
        /// Estabelecimento da empresa que essa área de negócio pertence
        /// </summary>
        public Nullable<System.Guid> id_estabelecimento { get; set; }

        public bool podesercomplementado { get; set; }

        // Only ParserToAreaNegocioAlterarAPI copies this flag; ParserToAreaNegocioNovoAPI does not
        // assign it.
        public bool gerarprorataaocriarretirada { get; set; }

        public bool emitefaturalocacaoautomaticamente { get; set; }

        public bool utilizaformato_contratomesano { get; set; }

        // Keys CategoriaAreaNegocio, whose records are listed by CategoriaAreaNegocioViewBrowser.
        public Nullable<System.Guid> categoriaareanegocio { get; set; }

        public bool informa_familia { get; set; }

        public bool usa_projeto { get; set; }

        public bool usa_aditivo { get; set; }

        public bool usa_entrega_parcial { get; set; }

        public bool usa_complemento { get; set; }

        // Keys the navigation Layout_Impressao_Ficha, while layout_impressao_resumida keys
        // Layout_Impressao_Contrato, so the navigation names do not match the column names.
        public Nullable<int> layout_impressao { get; set; }

        public Nullable<int> layout_impressao_resumida { get; set; }

        /// <summary>
        /// grupo da entidade que está sendo utilizada
        /// </summary>
        public System.Guid? id_grupoempresarial { get; set; }

        public Nullable<bool> gerar_titulo_periodo { get; set; }

        // PermiteParcelamento reads null here as false, while the API mappings pass the nullable
        // value through unchanged.
        public Nullable<bool> gerar_itens_nao_recorrentes { get; set; }

        public bool configurar_item_como_variavel { get; set; }

        public bool calcular_frete_retirada { get; set; }

        public Nullable<System.Guid> rateiopadraofrete { get; set; }

        public bool usa_modalidadedepagamento_texto { get; set; }

        public bool usa_gestaoavaria { get; set; }
        public bool usa_itemmontagem { get; set; }

        // Sent to the API under the name usa_inicioreferencia. diainicioreferencia below is copied
        // whatever this flag holds.
        public bool usainicioreferencia { get; set; }

        public int diainicioreferencia { get; set; }

        public bool usarecorrenciapropriaitenscontrato { get; set; }

        public bool usatrocaprestador { get; set; }

        public bool usatipovalor { get; set; }

        // This value never reaches the API, because both mappings send usafreteporitem as false
        // regardless of this property.
        public bool usafreteporitem { get; set; }

        public bool usamodelocontrato { get; set; }

        // Enum value copied as-is into both payloads.
        public FormaAutorizacao formaautorizacao { get; set; }

        public bool usacobrancaminima { get; set; }

        public Nullable<System.Guid> codigoservico { get; set; }

        public Nullable<System.Guid> rateiopadraoavaria { get; set; }

        public Nullable<System.Guid> rateioitemmontagem { get; set; }

        public Nullable<int> layout_impressao_af { get; set; }

        public Nullable<int> layout_impressao_folha_rosto { get; set; }

        public bool usa_transf_equipamento { get; set; }

        public bool estabelecimento_responsavel_financeiro { get; set; }

        // Starts as false rather than null on new instances, and acts as the second qualifying
        // flag in PermiteParcelamento.
        public Nullable<bool> venda_de_ativos { get; set; } = false;

        // New instances start with this permission switched on.
        public bool permite_desprocessar_pedido_faturado { get; set; } = true;

        public bool cobranca_integral { get; set; }

        // Navigations marked with YodaViewJoinType Left keep rows whose key is null in views.
        // Operacao, OperacaoRetorno, ModeloContrato, Estabelecimento, CategoriaAreaNegocio and
        // CodigoServico carry no such attribute.
        [ForeignKey("id_operacao_pv")]
        public virtual OperacaoNotaEletronicaEntity Operacao { get; set; }

        // Uses the same entity type as Operacao, told apart only by the id_operacao_retorno
        // foreign key.
        [ForeignKey("id_operacao_retorno")]
        public virtual OperacaoNotaEletronicaEntity OperacaoRetorno { get; set; }

        [ForeignKey("id_operacao_os")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual OperacaoOrdemServicoEntity OperacaoOrdemServico { get; set; }

        [ForeignKey("modelocontrato")]
        public virtual ModeloContratoEntity ModeloContrato { get; set; }

        [ForeignKey("id_tabela_de_preco")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual TabelaDePrecoEntity TabelaDePreco { get; set; }

        // Points at TabelaPrecoDeEntregaEntity, a different type from the one behind
        // TabelaDePreco.
        [ForeignKey("id_tabela_de_preco_entrega")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual TabelaPrecoDeEntregaEntity TabelaDePrecoEntrega { get; set; }

        [ForeignKey("rateiopadrao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual RateioPadraoEntity RateioPadrao { get; set; }

        // Both payment-form navigations use the same entity type and differ only in their
        // ForeignKey column.
        [ForeignKey("formapagamentoservicosrecorrentes")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Dalnovio.Feature.Financeiro.FormaPagamentoEntity FormaPagamento { get; set; }

        [ForeignKey("formapagamentoservicosnaorecorrentes")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Dalnovio.Feature.Financeiro.FormaPagamentoEntity FormaPagamento_NaoRecorrente { get; set; }

        // One of seven navigations to Layout_ImpressaoEntity, each keyed by its own nullable int
        // column.
        [ForeignKey("layout_os_saida")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_ImpressaoOS_Saida { get; set; }

        [ForeignKey("layout_os_retirada")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_ImpressaoOS_Retirada { get; set; }

        [ForeignKey("layout_fatura_locacao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_Impressao_Fatura { get; set; }

        [ForeignKey("id_templatedefault")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual DocumentTemplateEntity DocumentTemplate { get; set; }

        // Views show the establishment by its codigo under the caption "Estabelecimento".
        [ForeignKey("id_estabelecimento")]
        [YodaViewForeignKeyDisplay("Estabelecimento", "codigo")]
        public virtual EstabelecimentoEntity Estabelecimento { get; set; }

        [ForeignKey("categoriaareanegocio")]
        public virtual CategoriaAreaNegocioEntity CategoriaAreaNegocio { get; set; }

        // Named Contrato, but keyed by the layout_impressao_resumida column.
        [ForeignKey("layout_impressao_resumida")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_Impressao_Contrato { get; set; }

        // Named Ficha, but keyed by the layout_impressao column.
        [ForeignKey("layout_impressao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_Impressao_Ficha { get; set; }

        [ForeignKey("layout_impressao_af")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_Impressao_AF { get; set; }

        [ForeignKey("layout_impressao_folha_rosto")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual Layout_ImpressaoEntity Layout_Impressao_FolhaRosto { get; set; }

        [ForeignKey("rateiopadraofrete")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual RateioPadraoEntity RateioPadraoFrete { get; set; }

        [ForeignKey("codigoservico")]
        public virtual CodigoServicoEntity CodigoServico { get; set; }

        [ForeignKey("rateiopadraoavaria")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual RateioPadraoEntity RateioPadraoAvaria { get; set; }

        [ForeignKey("rateioitemmontagem")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual RateioPadraoEntity RateioPadraoItemMontagem { get; set; }

        // Builds the create payload field by field. Guid ids become strings, bools and int?
        // layouts pass unchanged, and usafreteporitem is forced to false. The group id comes from
        // SimpleSingleton<SessionEntidadeEmpresarialSingleton> rather than from
        // id_grupoempresarial. A new entity property needs a matching line here and in
        // ParserToAreaNegocioAlterarAPI, or the payloads will not carry it.
        public AreaNegocioNovoAPI ParserToAreaNegocioNovoAPI()
        {
            // The session lookup inside this initializer makes the result depend on which business
            // entity is current at call time, not on data stored in the row.
            return new AreaNegocioNovoAPI
            {
                areanegocio = this.proposta_operacao.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                id_operacao_pv = this.id_operacao_pv.ToString(),
                id_operacao_retorno = this.id_operacao_retorno.ToString(),
                id_operacao_os = this.id_operacao_os.ToString(),
                gerarcontratoautorizado = this.gerarcontratoautorizado,
                utilizapaciente = this.utilizapaciente,
                complementacontrato = this.complementacontrato,
                tornarcampodescricaoobrigatorio = this.tornarcampodescricaoobrigatorio,
                exigirresponsavellegal = this.exigirresponsavellegal,
                modelocontrato = this.modelocontrato.ToString(),
                id_tabela_de_preco = this.id_tabela_de_preco.ToString(),
                processa_primeira_renovacao = this.processa_primeira_renovacao,
                id_tabela_de_preco_entrega = this.id_tabela_de_preco_entrega.ToString(),
                rateiopadrao = this.rateiopadrao.ToString(),
                formapagamentoservicosrecorrentes = this.formapagamentoservicosrecorrentes.ToString(),
                formapagamentoservicosnaorecorrentes = this.formapagamentoservicosnaorecorrentes.ToString(),
                processa_primeira_locacao = this.processa_primeira_locacao,
                layout_os_saida = this.layout_os_saida,
                layout_os_retirada = this.layout_os_retirada,
                id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString(),
                id_templatedefault = this.id_templatedefault.ToString(),
                layout_fatura_locacao = this.layout_fatura_locacao,
                usavencimentomodelocontrato = this.usavencimentomodelocontrato,
                crianota = this.crianota,
                podegerarfaturatituloaberto = this.podegerarfaturatituloaberto,
                id_estabelecimento = this.id_estabelecimento.ToString(),
                podesercomplementado = this.podesercomplementado,
                emitefaturalocacaoautomaticamente = this.emitefaturalocacaoautomaticamente,
                utilizaformato_contratomesano = this.utilizaformato_contratomesano,
                categoriaareanegocio = this.categoriaareanegocio.ToString(),
                diainicioreferencia = this.diainicioreferencia,
                usa_inicioreferencia = this.usainicioreferencia,
                informa_familia = this.informa_familia,
                usa_projeto = this.usa_projeto,
                usa_aditivo = this.usa_aditivo,
                usa_entrega_parcial = this.usa_entrega_parcial,
                usa_complemento = this.usa_complemento,
                usatrocaprestador = usatrocaprestador,
                usafreteporitem = false, //Essa funcionalidade foi removida
                usacobrancaminima = usacobrancaminima,
                layout_impressao = layout_impressao,
                layout_impressao_resumida = layout_impressao_resumida,
                gerar_titulo_periodo = this.gerar_titulo_periodo,
                gerar_itens_nao_recorrentes = this.gerar_itens_nao_recorrentes,
                configurar_item_como_variavel = this.configurar_item_como_variavel,
                calcular_frete_retirada = this.calcular_frete_retirada,
                rateiopadraofrete = this.rateiopadraofrete.ToString(),
                usa_modalidadedepagamento_texto = this.usa_modalidadedepagamento_texto,
                usa_gestaoavaria = this.usa_gestaoavaria,
                codigoservico = this.codigoservico.ToString(),
                usarecorrenciapropriaitenscontrato = this.usarecorrenciapropriaitenscontrato,
                rateiopadraoavaria = this.rateiopadraoavaria.ToString(),
                usamodelocontrato = this.usamodelocontrato,
                layout_impressao_af = this.layout_impressao_af,
                layout_impressao_folha_rosto = this.layout_impressao_folha_rosto,
                rateioitemmontagem = this.rateioitemmontagem.ToString(),
                usa_itemmontagem = this.usa_itemmontagem,
                usatipovalor = this.usatipovalor,
                formaautorizacao = this.formaautorizacao,
                usa_transf_equipamento = this.usa_transf_equipamento,
                estabelecimento_responsavel_financeiro = this.estabelecimento_responsavel_financeiro,
                venda_de_ativos = this.venda_de_ativos,
                permite_desprocessar_pedido_faturado = this.permite_desprocessar_pedido_faturado,
                cobranca_integral = this.cobranca_integral
            };
        }

        // Builds the update payload the same way as the create mapping, but also copies
        // gerarprorataaocriarretirada and assigns no group id. Example: with id_tabela_de_preco
        // null and layout_os_saida 3, the payload gets id_tabela_de_preco = "" and layout_os_saida
        // = 3.
        public AreaNegocioAlterarAPI ParserToAreaNegocioAlterarAPI()
        {
            return new AreaNegocioAlterarAPI
            {
                areanegocio = this.proposta_operacao.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                id_operacao_pv = this.id_operacao_pv.ToString(),
                id_operacao_retorno = this.id_operacao_retorno.ToString(),
                id_operacao_os = this.id_operacao_os.ToString(),
                gerarcontratoautorizado = this.gerarcontratoautorizado,
                utilizapaciente = this.utilizapaciente,
                complementacontrato = this.complementacontrato,
                tornarcampodescricaoobrigatorio = this.tornarcampodescricaoobrigatorio,
                exigirresponsavellegal = this.exigirresponsavellegal,
                modelocontrato = this.modelocontrato.ToString(),
                id_tabela_de_preco = this.id_tabela_de_preco.ToString(),
                processa_primeira_renovacao = this.processa_primeira_renovacao,
                id_tabela_de_preco_entrega = this.id_tabela_de_preco_entrega.ToString(),
                rateiopadrao = this.rateiopadrao.ToString(),
                formapagamentoservicosrecorrentes = this.formapagamentoservicosrecorrentes.ToString(),
                formapagamentoservicosnaorecorrentes = this.formapagamentoservicosnaorecorrentes.ToString(),
                processa_primeira_locacao = this.processa_primeira_locacao,
                layout_os_saida = this.layout_os_saida,
                layout_os_retirada = this.layout_os_retirada,
                id_templatedefault = this.id_templatedefault.ToString(),
                layout_fatura_locacao = this.layout_fatura_locacao,
                usavencimentomodelocontrato = this.usavencimentomodelocontrato,
                crianota = this.crianota,
                podegerarfaturatituloaberto = this.podegerarfaturatituloaberto,
                id_estabelecimento = this.id_estabelecimento.ToString(),
                podesercomplementado = this.podesercomplementado,
                gerarprorataaocriarretirada = this.gerarprorataaocriarretirada,
                emitefaturalocacaoautomaticamente = this.emitefaturalocacaoautomaticamente,
                utilizaformato_contratomesano = this.utilizaformato_contratomesano,
                categoriaareanegocio = this.categoriaareanegocio.ToString(),
                diainicioreferencia = this.diainicioreferencia,
                usa_inicioreferencia = this.usainicioreferencia,
                informa_familia = this.informa_familia,
                usa_projeto = this.usa_projeto,
                usa_aditivo = this.usa_aditivo,
                usa_entrega_parcial = this.usa_entrega_parcial,
                usa_complemento = this.usa_complemento,
                usatrocaprestador = usatrocaprestador,
                usafreteporitem = false, //Essa funcionalidade foi removida
                usacobrancaminima = usacobrancaminima,
                layout_impressao = layout_impressao,
                layout_impressao_resumida = layout_impressao_resumida,
                usamodelocontrato = this.usamodelocontrato,
                gerar_titulo_periodo = this.gerar_titulo_periodo,
                gerar_itens_nao_recorrentes = this.gerar_itens_nao_recorrentes,
                configurar_item_como_variavel = this.configurar_item_como_variavel,
                calcular_frete_retirada = this.calcular_frete_retirada,
                rateiopadraofrete = this.rateiopadraofrete.ToString(),
                usa_modalidadedepagamento_texto = this.usa_modalidadedepagamento_texto,
                usa_gestaoavaria = this.usa_gestaoavaria,
                rateioitemmontagem = this.rateioitemmontagem.ToString(),
                usa_itemmontagem = this.usa_itemmontagem,
                codigoservico = this.codigoservico.ToString(),
                rateiopadraoavaria = this.rateiopadraoavaria.ToString(),
                layout_impressao_af = this.layout_impressao_af,
                layout_impressao_folha_rosto = this.layout_impressao_folha_rosto,
                usatipovalor = this.usatipovalor,
                usarecorrenciapropriaitenscontrato = this.usarecorrenciapropriaitenscontrato,
                formaautorizacao = this.formaautorizacao,
                usa_transf_equipamento = this.usa_transf_equipamento,
                estabelecimento_responsavel_financeiro = this.estabelecimento_responsavel_financeiro,
                venda_de_ativos = this.venda_de_ativos,
                permite_desprocessar_pedido_faturado = this.permite_desprocessar_pedido_faturado,
                cobranca_integral = this.cobranca_integral
            };
        }


        // True when either nullable flag is true, with null read as false through
        // GetValueOrDefault. Example: gerar_itens_nao_recorrentes null and venda_de_ativos true
        // gives true; both null gives false.
        public bool PermiteParcelamento() => gerar_itens_nao_recorrentes.GetValueOrDefault() || venda_de_ativos.GetValueOrDefault();

        // Deletion needs only the key, sent as the string areanegocio.
        public AreaNegocioExcluirAPI ParserToAreaNegocioExcluirAPI()
        {
            return new AreaNegocioExcluirAPI
            {
                areanegocio = this.proposta_operacao.ToString()
            };
        }
    }
}
