/*
 * Carries the fields for api_ativoatributonovo in the estoque group, matching
 * AtivoAtributoAlterarAPI; BaseAtivoNovoAPI holds a list of this type.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_ativoatributonovo")]
    public class AtivoAtributoNovoAPI : APIModel
    {
        public string ativoatributo { get; set; }
        public string objetoservico { get; set; }
        public string id_atributo { get; set; }
        public string id_componente { get; set; }
        public bool afirmacao { get; set; }
    }
}
