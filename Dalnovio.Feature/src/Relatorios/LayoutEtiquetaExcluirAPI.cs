/*
 * An APIModel subclass tagged with APIAttribute that carries one Guid value, etiquetalayout, as
 * its only own property.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Relatorios
{
    [APIAttribute("ns", "api_layoutetiquetaexcluir")]
    public class LayoutEtiquetaExcluirAPI : APIModel
    {

        public System.Guid etiquetalayout { get; set; }

    }

}
