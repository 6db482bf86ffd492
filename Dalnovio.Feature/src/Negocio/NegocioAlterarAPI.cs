/*
 * Carries the full state of a Negocio for "crm" / "api_NegocioAlterar", keyed by the string
 * documento. It holds dates, cliente_ fields, amounts, EnderecoAPI addresses for entrega and
 * cobranca, a Periodo and many flags. All members are plain auto-properties. Non-nullable
 * DateTime, decimal, int and bool values fall back to their defaults when unassigned, while the
 * Nullable types keep an unset value apart from zero or false.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_NegocioAlterar")]
    public class NegocioAlterarAPI : APIModel
    {
        public string documento { get; set; }

        public string id_operacao { get; set; }

        public string numero { get; set; }

        public System.DateTime dataemissao { get; set; }

        public Nullable<System.DateTime> datadonegocio { get; set; }

        public int tipodepedido { get; set; }

        public string id_objetoservico { get; set; }

        public string objetoservico_codigo { get; set; }

        public string objetoservico_nome { get; set; }

        public string id_estabelecimento { get; set; }

        public string id_cliente { get; set; }

        public string id_contato { get; set; }

        public string id_codigodepromocao { get; set; }

        public string id_midiadeorigem { get; set; }

        /// <summary>
        /// id_contrato is a string here, whereas EncerramentoAlterarAPI uses Nullable&lt;Guid&gt;
        /// for the same name.
        /// </summary>
        public string id_contrato { get; set; }

        public bool sinal_aplicado { get; set; }

        public string estadofunil { get; set; }

        /// <summary>
        /// estadoprocessamento is an int here but a string in the Encerramento models, so values
        /// need converting when copied between them.
        /// </summary>
        public int estadoprocessamento { get; set; }

        public string cliente_codigo { get; set; }

        public string cliente_companhia { get; set; }

        public int cliente_qualificacao { get; set; }

        public string cliente_documento { get; set; }

        public string cliente_email { get; set; }

        public string cliente_site { get; set; }

        public string cliente_captador { get; set; }

        public string cliente_segmentodeatuacao { get; set; }

        public decimal cliente_receitaanual { get; set; }

        public int cliente_totalfuncionarios { get; set; }

        public decimal valordonegocio { get; set; }

        public decimal percentualdonegocio { get; set; }

        public string descricao { get; set; }

        public string uf { get; set; }

        public bool sinalquitado { get; set; }

        public decimal saldo_titulos_quitados { get; set; }

        public Nullable<System.Guid> id_tabela_de_preco { get; set; }

        /// <summary>
        /// EnderecoAPI comes from Dalnovio.Feature.InformacaoAdicional through the using above;
        /// both address properties are null until assigned.
        /// </summary>
        public EnderecoAPI enderecoentrega { get; set; }

        public EnderecoAPI enderecocobranca { get; set; }

        public string pessoafisica { get; set; }

        public Periodo periodoentrega { get; set; }

        public string observacaodeentrega { get; set; }

        public System.DateTime datadeentrega { get; set; }

        public decimal valordeentrega { get; set; }

        public Nullable<System.Guid> id_tabela_preco_de_entrega { get; set; }

        public bool processa_primeira_renovacao { get; set; }

        public bool processa_primeira_locacao { get; set; }

        public System.DateTime datavencimento { get; set; }

        /// <summary>
        /// The setter is internal, so only code in the same assembly can assign this property;
        /// callers outside it can only read it.
        /// </summary>
        public string formapagamentoprimeiralocacao { get; internal set; }

        public string updated_by { get; set; }

        /// <summary>
        /// updated_by and updated_at are settable like any other property; nothing in this class
        /// fills them in.
        /// </summary>
        public Nullable<System.DateTime> updated_at { get; set; }

        public bool os_virtual { get; set; }

        public Nullable<System.Guid> vendedor_id { get; set; }

        public Nullable<System.DateTime> data_validade { get; set; }

        /// <summary>
        /// comissao_vendedor and desconto_total are Nullable&lt;double&gt;, unlike the decimal
        /// amounts above, so combining them needs an explicit cast and null handling.
        /// </summary>
        public Nullable<double> comissao_vendedor { get; set; }

        public Nullable<double> desconto_total { get; set; }

        public string complemento { get; set; }

        public Nullable<bool> imprimir_produtos { get; set; }

        public Nullable<System.Guid> projeto_id { get; set; }

        public bool aditivo { get; set; }

        public string numero_contrato { get; set; }

        public Nullable<System.Guid> id_tabeladepecocategoria { get; set; }

        public bool autorizacao_pendente { get; set; }

        public Nullable<System.DateTime> prazo_minimo_devolucao { get; set; }

        public bool gerar_titulo_periodo { get; set; }

        public bool itens_variaveis { get; set; }

        public bool rascunho { get; set; }

        public string modalidadedepagamento_texto { get; set; }

        public string estabelecimentosolicitante { get; set; }
        
        /// <summary>
        /// Wrapping the value type TipoNegocioPedido in Nullable lets it stay unset as null instead
        /// of taking its zero value.
        /// </summary>
        public Nullable<TipoNegocioPedido> tiponegociopedido { get; set; }

        public Nullable<int> diainicioreferencia { get; set; }

        /// <summary>
        /// This also has an internal setter, like formapagamentoprimeiralocacao.
        /// </summary>
        public Nullable<System.Guid> modelocontrato { get; internal set; }

        public Nullable<int> prazo_locacao { get; set; }

        public string nome_obra { get; set; }
    }
}
