/*
 * Model for creating an offer, with the same seven properties as the change model. A field added
 * to one class does not appear in the other unless it is added there too.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_OfertaNovo")]
    public class OfertaNovoAPI : APIModel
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
