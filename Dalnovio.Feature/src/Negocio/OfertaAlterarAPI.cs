/*
 * Model for changing an offer. Every identifier, including the offer and its catalog, group and
 * item, is a string, and tipo is a plain Int32.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_OfertaAlterar")]
    public class OfertaAlterarAPI : APIModel
    {
        public string oferta { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string catalogodeoferta { get; set; }
        public Int32 tipo { get; set; }
        public string id_grupo { get; set; }
        public string id_item { get; set; }		

    }
}
