/*
 * Model for api_tiposervicoexcluir, carrying only the tiposervico string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_tiposervicoexcluir")]
    public class TipoServicoExcluirAPI : APIModel
    {
        public string tiposervico { get; set; }
    }
}
