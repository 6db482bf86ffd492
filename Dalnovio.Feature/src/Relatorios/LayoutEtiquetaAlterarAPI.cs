/*
 * Plain data model derived from APIModel with five settable properties, tagged with
 * APIAttribute("ns", "api_layoutetiquetaalterar").
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Relatorios {
    [APIAttribute("ns", "api_layoutetiquetaalterar")]
    public class LayoutEtiquetaAlterarAPI : APIModel {
        public Guid etiquetalayout { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public int id_relatorio { get; set; }
        public FinalidadeLayoutEtiqueta finalidade { get; set; }
    }
}
