/*
 * Model for adding a billing item to a proposal contract, with the same fields as the change
 * model: line and chapter placement, quantities and values, cancellation data and origin.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaItemFaturamentoNovo")]
    public class PropostaItemFaturamentoNovoAPI : APIModel
    {
        public string propostaitemcontrato { get; set; }
        public string id_documento { get; set; }
        public string linha_id { get; set; }
        public string item_id { get; set; }
        public string item_owner { get; set; }
        public decimal item_quantidade { get; set; }
        public decimal item_valorunitario { get; set; }
        public decimal item_desconto { get; set; }
        /// <summary>
        /// Totals such as item_valor_total and item_valor_total_contrato are stored as supplied.
        /// Nothing here derives them from quantity times unit price less discount.
        /// </summary>
        public decimal item_valor_total { get; set; }
        public decimal item_cancelado { get; set; }
        /// <summary>
        /// data_cancelamento cannot be null, so a new item that was never cancelled holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime data_cancelamento { get; set; }
        public string id_documento_item { get; set; }
        public string id_item_de_contrato { get; set; }
        public string id_capitulo { get; set; }
        public int indice { get; set; }
        public string capitulo_codigo { get; set; }
        public string capitulo_descricao { get; set; }
        public Boolean naturezapadrao { get; set; }
        public string id_itemcontrato { get; set; }
        public decimal? item_quantidadeatual { get; set; }
        /// <summary>
        /// tipodesconto and percentualdesconto sit beside the absolute item_desconto, and this type
        /// does not check that they agree.
        /// </summary>
        public int tipodesconto { get; set; }
        public decimal percentualdesconto { get; set; }
        public int finalidadedecapitulo { get; set; }
        public string id_origem { get; set; }
        public int tipo_origem { get; set; }
        public decimal item_valor_total_contrato { get; set; }
        public decimal item_valounitario_contrato { get; set; }		
    }
}
