/*
 * Carries the fields for api_ativoatributoalterar in the estoque group; BaseAtivoAlterarAPI and
 * BaseAtivoMultiploAPI hold lists of this type.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_ativoatributoalterar")]
    public class AtivoAtributoAlterarAPI : APIModel
    {
        public string ativoatributo { get; set; }
        public string objetoservico { get; set; }
        public string id_atributo { get; set; }
        public string id_componente { get; set; }
        public bool afirmacao { get; set; }
    }
}
