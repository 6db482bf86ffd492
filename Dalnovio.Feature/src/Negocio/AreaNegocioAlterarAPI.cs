/*
 * Holds the full set of settings used to change an existing business area as one flat object.
 * APIAttribute tags it with the group "servicos" and the name "api_AreaNegocioAlterar". It has
 * only plain auto-properties and no logic, so every value stays exactly as the caller set it.
 * Compared with AreaNegocioNovoAPI, it has many more settings, adds id_estabelecimento and has no
 * id_grupoempresarial.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_AreaNegocioAlterar")]
    public class AreaNegocioAlterarAPI : APIModel
    {

        /// <summary>
        /// Key of the business area being changed; AreaNegocioExcluirAPI carries this same property
        /// and nothing else.
        /// </summary>
        public string areanegocio { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_operacao_pv { get; set; }

        /// <summary>
        /// Plain bool settings such as this one hold false unless assigned, so a model built
        /// without copying the current record leaves every such flag false.
        /// </summary>
        public bool gerarcontratoautorizado { get; set; }

        public bool tornarcampodescricaoobrigatorio { get; set; }

        public bool exigirresponsavellegal { get; set; }

        public string modelocontrato { get; set; }

        /// <summary>
        /// References such as this price table are strings here, while several other models in this
        /// namespace use System.Guid for their keys.
        /// </summary>
        public string id_tabela_de_preco { get; set; }

        public bool utilizapaciente { get; set; }

        public bool complementacontrato { get; set; }

        public bool processa_primeira_renovacao { get; set; }

        public string id_operacao_os { get; set; }

        public string id_tabela_de_preco_entrega { get; set; }

        public string rateiopadrao { get; set; }

        public string id_operacao_retorno { get; set; }

        public string formapagamentoservicosrecorrentes { get; set; }

        public bool processa_primeira_locacao { get; set; }

        /// <summary>
        /// The Nullable&lt;int&gt; layouts keep null apart from 0, so an unset layout can be told
        /// apart from layout number 0.
        /// </summary>
        public Nullable<int> layout_os_saida { get; set; }

        public Nullable<int> layout_os_retirada { get; set; }

        public string id_templatedefault { get; set; }

        public Nullable<int> layout_fatura_locacao { get; set; }

        public string formapagamentoservicosnaorecorrentes { get; set; }

        public bool usavencimentomodelocontrato { get; set; }

        public bool crianota { get; set; }

        public bool podegerarfaturatituloaberto { get; set; }

        public string id_estabelecimento { get; set; }

        public bool podesercomplementado { get; set; }

        public bool gerarprorataaocriarretirada { get; set; }

        public bool emitefaturalocacaoautomaticamente { get; set; }

        public bool utilizaformato_contratomesano { get; set; }

        public string categoriaareanegocio { get; set; }

        public bool informa_familia { get; set; }

        public bool usa_projeto { get; set; }

        public bool usa_aditivo { get; set; }

        public bool usa_entrega_parcial { get; set; }

        public bool usa_complemento { get; set; }

        public Nullable<int> layout_impressao { get; set; }

        public Nullable<int> layout_impressao_resumida { get; set; }

        /// <summary>
        /// Unlike most flags here, this Nullable&lt;bool&gt; has three states: null, true and
        /// false.
        /// </summary>
        public Nullable<bool> gerar_titulo_periodo { get; set; }

        public Nullable<bool> gerar_itens_nao_recorrentes { get; set; }

        public bool configurar_item_como_variavel { get; set; }

        public bool calcular_frete_retirada { get; set; }

        public string rateiopadraofrete { get; set; }

        public bool usa_modalidadedepagamento_texto { get; set; }

        public bool usa_gestaoavaria { get; set; }

        public string codigoservico { get; set; }

        public string rateiopadraoavaria { get; set; }

        public Nullable<int> layout_impressao_af { get; set; }

        public bool usa_itemmontagem { get; set; }

        public string rateioitemmontagem { get; set; }

        public Nullable<int> layout_impressao_folha_rosto { get; set; }
    }
}
