/*
 * Describes a new offer catalog entry with the same properties as CatalogoOfertaAlterarAPI,
 * including id_grupoempresarial, under "api_CatalogoDeOfertaNovo"; tipo defaults to 0.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_CatalogoDeOfertaNovo")]
    public class CatalogoOfertaNovoAPI : APIModel
    {
        public string catalogodeoferta { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }

        public string catalogodeoferta_pai { get; set; }

        public int tipo { get; set; }
    }
}
