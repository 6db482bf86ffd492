/*
 * Model tagged "servicos", "api_ordemservicoitemnovo", with the same six properties, names and
 * types as the item update model.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemservicoitemnovo")]
    public class OrdemServicoItemNovoAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemservicoitem { get; set; }

        public string servicotecnico { get; set; }

        public string ordemservico { get; set; }

        /// <summary>
        /// Both values are set independently; nothing in this model computes one from the other.
        /// </summary>
        public decimal valortotal { get; set; }

        public decimal valorunitario { get; set; }

        public string ordemservicoobjetoservico { get; set; }

    }
}
