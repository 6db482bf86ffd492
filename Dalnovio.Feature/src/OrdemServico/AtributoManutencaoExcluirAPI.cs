/*
 * Model tagged "servicos", "api_atributomanutencaoexcluir" that carries only the record key, as a
 * plain string rather than a Guid.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_atributomanutencaoexcluir")]
    public class AtributoManutencaoExcluirAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string atributomanutencao { get; set; }

    }
}
