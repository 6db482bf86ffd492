using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Record bound to "public" and "api_insere_fatura_locacoes". Unset Guid fields are sent as
    /// Guid.Empty, and unset DateTime fields as DateTime.MinValue.
    /// </summary>
    [Dalnovio.API.API("public", "api_insere_fatura_locacoes")]
    public class OrdemServicoFaturaFreteAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Número da fatura.
        /// </summary>
        public string numero { get; set; }

        /// <summary>
        /// Data de lançamento da fatura
        /// </summary>
        public DateTime lancamento { get; set; }

        /// <summary>
        /// Data de emissão da fatura
        /// </summary>
        public DateTime emissao { get; set; }

        /// <summary>
        /// Valor total da fatura
        /// </summary>
        public decimal valor { get; set; }

        /// <summary>
        /// GUID do Estabelecimento para efetuar o faturamento.
        /// </summary>
        public Guid id_estabelecimento { get; set; }

        /// <summary>
        /// Id do cliente para faturar
        /// </summary>
        public Guid id_pessoa { get; set; }

        /// <summary>
        /// Descrição dos serviços que está sendo faturado.
        /// </summary>
        public string descricaoservicos { get; set; }

        /// <summary>
        /// ID do endereço de entrega.
        /// </summary>
        public Guid df_endereco_entrega { get; set; }

        /// <summary>
        /// ID do Negócio.
        /// </summary>
        public string id_negocio { get; set; }

        /// <summary>
        /// ID da OS vinculada à fatura.
        /// </summary>
        public Guid id_ordemservico { get; set; }
    }
}
