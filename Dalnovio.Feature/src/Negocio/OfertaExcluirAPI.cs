/*
 * Model for deleting an offer, which needs only the offer id.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_OfertaExcluir")]
    public class OfertaExcluirAPI : APIModel
    {
        public string oferta { get; set; }        

    }
}
