/*
 * Model tagged "servicos", "api_ordemservicoitemexcluir" that carries only the item key, as a
 * string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemservicoitemexcluir")]
    public class OrdemServicoItemExcluirAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemservicoitem { get; set; }

    }
}
