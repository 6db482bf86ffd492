/*
 * An APIModel subclass tagged with APIAttribute that carries a Guid, two strings, an integer
 * id_relatorio and a FinalidadeLayoutEtiqueta value as plain settable properties.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Relatorios
{
    [APIAttribute("ns", "api_layoutetiquetanovo")]
    public class LayoutEtiquetaNovoAPI : APIModel
    {

        public System.Guid etiquetalayout { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public int id_relatorio { get; set; }
        public FinalidadeLayoutEtiqueta finalidade { get; set; }

    }

}
