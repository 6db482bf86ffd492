/*
 * Identifies the business area to delete by its areanegocio key alone.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_AreaNegocioExcluir")]
    public class AreaNegocioExcluirAPI : APIModel
    {
        public string areanegocio { get; set; }
    }
}
