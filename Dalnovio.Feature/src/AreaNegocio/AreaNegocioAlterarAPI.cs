/*
 * Request payload for the api_AreaNegocioAlterar routine in the servicos group. It is a flat set
 * of public properties with no behaviour, carrying every setting of one business-area record in a
 * single object. Identifiers are typed as strings and tri-state options as nullable types. Two
 * properties start with non-default values, so a freshly built instance is not all nulls and
 * falses.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    /// <summary>
    /// The two attribute strings are the only link between this class and the routine it feeds;
    /// CategoriaAreaNegocioController shows APIController.ExecuteAPI receiving APIModel subclasses
    /// tagged the same way.
    /// </summary>
    [Dalnovio.API.APIAttribute(@"servicos", @"api_AreaNegocioAlterar")]
    public class AreaNegocioAlterarAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Key of the record being changed, carried as text; the entity parsers in this document
        /// fill such keys with Guid.ToString().
        /// </summary>
        public System.String areanegocio { get; set; }
        public System.String codigo { get; set; }
        public System.String descricao { get; set; }
        public System.String id_operacao_pv { get; set; }
        public System.Boolean gerarcontratoautorizado { get; set; }
        public System.Boolean tornarcampodescricaoobrigatorio { get; set; }
        public System.Boolean exigirresponsavellegal { get; set; }
        public System.String modelocontrato { get; set; }
        public System.String id_tabela_de_preco { get; set; }
        public System.Boolean utilizapaciente { get; set; }
        public System.Boolean complementacontrato { get; set; }
        public System.Boolean processa_primeira_renovacao { get; set; }
        public System.String id_operacao_os { get; set; }
        public System.String id_tabela_de_preco_entrega { get; set; }
        public System.String rateiopadrao { get; set; }
        public System.String id_operacao_retorno { get; set; }
        public System.String formapagamentoservicosrecorrentes { get; set; }
        public System.Boolean processa_primeira_locacao { get; set; }
        /// <summary>
        /// Layout numbers are nullable, so null (not set) stays distinct from 0; the same holds for
        /// the other layout_ properties.
        /// </summary>
        public System.Nullable<System.Int32> layout_os_saida { get; set; }
        public System.Nullable<System.Int32> layout_os_retirada { get; set; }
        public System.String id_templatedefault { get; set; }
        public System.Nullable<System.Int32> layout_fatura_locacao { get; set; }
        public System.String formapagamentoservicosnaorecorrentes { get; set; }
        public System.Boolean usavencimentomodelocontrato { get; set; }
        public System.Boolean crianota { get; set; }
        public System.Boolean podegerarfaturatituloaberto { get; set; }
        public System.String id_estabelecimento { get; set; }
        public System.Boolean podesercomplementado { get; set; }
        public System.Boolean gerarprorataaocriarretirada { get; set; }
        public System.Boolean emitefaturalocacaoautomaticamente { get; set; }
        public System.Boolean utilizaformato_contratomesano { get; set; }
        public System.String categoriaareanegocio { get; set; }
        public System.Boolean informa_familia { get; set; }
        public System.Boolean usa_projeto { get; set; }
        public System.Boolean usa_aditivo { get; set; }
        public System.Boolean usa_entrega_parcial { get; set; }
        public System.Boolean usa_complemento { get; set; }
        public System.Nullable<System.Int32> layout_impressao { get; set; }
        public System.Nullable<System.Int32> layout_impressao_resumida { get; set; }
        /// <summary>
        /// Nullable booleans have three states: null, false and true. A caller that leaves this
        /// untouched sends null, not false.
        /// </summary>
        public System.Nullable<System.Boolean> gerar_titulo_periodo { get; set; }
        public System.Nullable<System.Boolean> gerar_itens_nao_recorrentes { get; set; }
        public System.Boolean configurar_item_como_variavel { get; set; }
        public System.Boolean calcular_frete_retirada { get; set; }
        public System.String rateiopadraofrete { get; set; }
        public System.Boolean usa_modalidadedepagamento_texto { get; set; }
        public System.Boolean usa_gestaoavaria { get; set; }
        public System.String codigoservico { get; set; }
        public System.String rateiopadraoavaria { get; set; }
        public System.Nullable<System.Int32> layout_impressao_af { get; set; }
        public System.Boolean usa_itemmontagem { get; set; }
        public System.String rateioitemmontagem { get; set; }
        public System.Boolean usa_inicioreferencia { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is 0 rather than null, even when usa_inicioreferencia is
        /// false.
        /// </summary>
        public System.Int32 diainicioreferencia { get; set; }
        public System.Boolean usatipovalor { get; set; }
        public System.Boolean usafreteporitem { get; set; }
        /// <summary>
        /// Initialised to false, so it is null only when a caller assigns null explicitly, unlike
        /// gerar_titulo_periodo and gerar_itens_nao_recorrentes, which start as null.
        /// </summary>
        public System.Nullable<System.Boolean> venda_de_ativos { get; set; } = false;
        public FormaAutorizacao formaautorizacao { get; set; }
        public System.Boolean usamodelocontrato { get; set; }
        /// <summary>
        /// Starts as true, unlike every other non-nullable boolean here, which starts as false;
        /// code that builds this object without setting it sends true.
        /// </summary>
        public System.Boolean permite_desprocessar_pedido_faturado { get; set; } = true;
        public System.Boolean usarecorrenciapropriaitenscontrato { get; set; }
        public System.Boolean usacobrancaminima { get; set; }
        public System.Boolean usatrocaprestador { get; set; }
        public System.Boolean usa_transf_equipamento { get; set; }
        public System.Boolean estabelecimento_responsavel_financeiro { get; set; }
        public System.Boolean cobranca_integral { get; set; }
        public System.Nullable<System.Int32> layout_impressao_folha_rosto { get; set; }
    }
}
