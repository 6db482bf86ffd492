/*
 * Names the state to delete by its negociooperacaoestado key, with no other data.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_AreaNegocioEstadoExcluir")]
    public class AreaNegocioEstadoExcluirAPI : APIModel
    {
        public string negociooperacaoestado { get; set; }
    }
}
