/*
 * Model with the full set of fields for creating a deal: header data, a client snapshot,
 * addresses, delivery, payment and contract options. Non-nullable DateTime, Guid, decimal and
 * Boolean fields always hold a value, which is the language default when unset, while the nullable
 * ones stay null when left empty.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_NegocioNovo")]
    public class NegocioNovoAPI : APIModel
    {
        /// <summary>
        /// Identifiers such as documento and id_cliente are strings here, whereas vendedor_id,
        /// projeto_id and the price-table ids are nullable Guids.
        /// </summary>
        public String documento { get; set; }
        public String id_operacao { get; set; }
        public String numero { get; set; }
        /// <summary>
        /// dataemissao cannot be null, unlike datadonegocio, so an unset emission date holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime dataemissao { get; set; }
        public DateTime? datadonegocio { get; set; }
        public int tipodepedido { get; set; }
        public String id_objetoservico { get; set; }
        public String objetoservico_codigo { get; set; }
        public String objetoservico_nome { get; set; }
        public String id_estabelecimento { get; set; }
        public string id_cliente { get; set; }
        public string id_contato { get; set; }
        public string id_codigodepromocao { get; set; }
        public string id_midiadeorigem { get; set; }
        public string id_contrato { get; set; }
        public Boolean sinal_aplicado { get; set; }
        public string estadofunil { get; set; }
        public Int32 estadoprocessamento { get; set; }
        public String cliente_codigo { get; set; }
        public String cliente_companhia { get; set; }
        public int cliente_qualificacao { get; set; }
        public String cliente_documento { get; set; }
        public String cliente_email { get; set; }
        public String cliente_site { get; set; }
        public String cliente_captador { get; set; }
        public String cliente_segmentodeatuacao { get; set; }
        public decimal cliente_receitaanual { get; set; }
        public int cliente_totalfuncionarios { get; set; }
        public decimal valordonegocio { get; set; }
        public decimal percentualdonegocio { get; set; }
        public String descricao { get; set; }
        public String uf { get; set; }
        public Boolean sinalquitado { get; set; }
        public decimal saldo_titulos_quitados { get; set; }
        public Guid? id_tabela_de_preco { get; set; }
        public String usuariocriador { get; set; }
        public EnderecoAPI enderecoentrega { get; set; }
        public EnderecoAPI enderecocobranca { get; set; }
        public String pessoafisica { get; set; }
        public Periodo periodoentrega { get; set; }
        public string observacaodeentrega { get; set; }
        /// <summary>
        /// datadeentrega and datavencimento are non-nullable, so when unset they hold
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime datadeentrega { get; set; }
        public decimal valordeentrega { get; set; }
        public Guid? id_tabela_preco_de_entrega { get; set; }
        public Boolean processa_primeira_renovacao { get; set; }
        public Boolean processa_primeira_locacao { get; set; }
        public DateTime datavencimento { get; set; }
        public String formapagamentoprimeiralocacao { get; set; }
        public String created_by { get; set; }
        public DateTime? created_at { get; set; }
        public Boolean os_virtual { get; set; }
        public Guid? vendedor_id { get; set; }
        public DateTime? data_validade { get; set; }
        /// <summary>
        /// comissao_vendedor and desconto_total are nullable doubles, not decimals like the other
        /// money fields, so their arithmetic is binary floating point.
        /// </summary>
        public double? comissao_vendedor { get; set; }
        public double? desconto_total { get; set; }
        public String complemento { get; set; }
        /// <summary>
        /// imprimir_produtos is a nullable Boolean, so it has three states: true, false or null.
        /// </summary>
        public Boolean? imprimir_produtos { get; set; }
        public Guid? projeto_id { get; set; }
        public Boolean aditivo { get; set; }
        public String numero_contrato { get; set; }
        public Boolean historico { get; set; }
        public Guid? id_tabeladepecocategoria { get; set; }
        public Boolean autorizacao_pendente { get; set; }
        public DateTime? prazo_minimo_devolucao { get; set; }
        public Boolean gerar_titulo_periodo { get; set; }
        public Boolean itens_variaveis { get; set; }
        public Boolean rascunho { get; set; }
        public String modalidadedepagamento_texto { get; set;}
        public String estabelecimentosolicitante { get; set; }
        public TipoNegocioPedido? tiponegociopedido { get; set; }
        public int? diainicioreferencia { get; set; }
        /// <summary>
        /// modelocontrato has an internal setter, so only code in the same assembly can assign it
        /// and outside callers can only read it.
        /// </summary>
        public Guid? modelocontrato { get; internal set; }
        public Boolean freteunitario { get; set; }
        /// <summary>
        /// prazo_locacao and diainicioreferencia are nullable ints, so an absent value is null
        /// rather than zero.
        /// </summary>
        public int? prazo_locacao { get; set; }
        public string nome_obra { get; set; }
    }
}
