/*
 * Request model for api_enviosprodutosexcluir with exactly the fields of EnvioProdutoAlterarAPI:
 * the record id, four related ids, a date and a quantity.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_enviosprodutosexcluir")]
    public class EnvioProdutoExcluirAPI : APIModel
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
