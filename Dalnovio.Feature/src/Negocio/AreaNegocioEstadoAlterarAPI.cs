/*
 * Describes a change to one state of a business-area operation, labeled "servicos" /
 * "api_AreaNegocioEstadoAlterar", with the same seven properties as AreaNegocioEstadoNovoAPI.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("servicos", "api_AreaNegocioEstadoAlterar")]
    public class AreaNegocioEstadoAlterarAPI : APIModel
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
