/*
 * Model tagged "servicos", "api_ordemservicoobjetoservicoexcluir" that carries only the record
 * key, as a string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemservicoobjetoservicoexcluir")]
    public class OrdemServicoObjetoServicoExcluirAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemservicoobjetoservico { get; set; }

    }
}
