/*
 * Model tagged "servicos", "api_ordemservicoitemalterar" that carries string keys for the item,
 * technical service, order and service object, and unit and total values as decimals.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemservicoitemalterar")]
    public class OrdemServicoItemAlterarAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemservicoitem { get; set; }

        public string servicotecnico { get; set; }

        public string ordemservico { get; set; }

        public decimal valortotal { get; set; }

        public decimal valorunitario { get; set; }

        public string ordemservicoobjetoservico { get; set; }

    }
}
