/*
 * Request model for api_enviosprodutosalterar that links an envioproduto record to its shipment
 * document, origin stock, product and document item, with a date and a double quantity.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_enviosprodutosalterar")]
    public class EnvioProdutoAlterarAPI : APIModel
    {
        public Guid envioproduto { get; set; }
        public Guid documentoenvio_id { get; set; }
        public Guid estoque_origem_id { get; set; }
        public Guid produto_id { get; set; }
        public DateTime data_envio { get; set; }
        public double quantidade { get; set; }
        public Guid documentoitem_id { get; set; }
    }
}
