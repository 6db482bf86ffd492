/*
 * Describes a new state for a business-area operation, with the same seven properties as
 * AreaNegocioEstadoAlterarAPI; ordem, tipo and tipodocumento hold 0 when not assigned.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_AreaNegocioEstadoNovo")]
    public class AreaNegocioEstadoNovoAPI : APIModel
    {
        public string negociooperacaoestado { get; set; }

        public string negociooperacao { get; set; }

        public string nome { get; set; }

        public int ordem { get; set; }

        public int tipo { get; set; }

        public int tipodocumento { get; set; }

        public decimal percentualconclusao { get; set; }
    }
}
