/*
 * Holds the same six properties as CatalogoOfertaNovoAPI, labeled "servicos" /
 * "api_CatalogoDeOfertaAlterar"; tipo is an int that holds 0 when unset.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_CatalogoDeOfertaAlterar")]
    public class CatalogoOfertaAlterarAPI : APIModel
    {
        public string catalogodeoferta { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }

        public string catalogodeoferta_pai { get; set; }

        public int tipo { get; set; }
    }
}
