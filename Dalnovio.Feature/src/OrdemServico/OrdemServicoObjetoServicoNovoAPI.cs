/*
 * Model tagged "servicos", "api_ordemservicoobjetoserviconovo" that carries the ten properties of
 * the update model plus id_item_faturamento.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemservicoobjetoserviconovo")]
    public class OrdemServicoObjetoServicoNovoAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemservicoobjetoservico { get; set; }

        public string ordemservico_id { get; set; }

        public string produto_id { get; set; }

        public string objetoservicobase_id { get; set; }

        public SituacaoViagemAtivoBase situacao_entregaretirada { get; set; }

        public string observacao { get; set; }

        public string objetoservicobaseARetirar_id { get; set; }

        public string ordemservicoobjetoservico_origem { get; set; }

        /// <summary>
        /// id_item_faturamento is a string identifier and stays null if not assigned.
        /// </summary>
        public string id_item_faturamento { get; set; }

        public decimal valor_frete { get; set; }

        /// <summary>
        /// cobrar_reenvio defaults to false and valor_frete to zero when the caller leaves them
        /// unset.
        /// </summary>
        public bool cobrar_reenvio { get; set; }
    }
}
