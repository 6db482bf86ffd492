/*
 * Identifies the offer catalog entry to delete by its catalogodeoferta key only.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_CatalogoDeOfertaExcluir")]
    public class CatalogoOfertaExcluirAPI : APIModel
    {
        public string catalogodeoferta { get; set; }
    }
}
