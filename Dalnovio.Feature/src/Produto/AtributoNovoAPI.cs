/*
 * Carries the fields for api_atributonovo in the estoque group, the same as AtributoAlterarAPI,
 * with tipo typed as TipoAtributo.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_atributonovo")]
    public class AtributoNovoAPI : APIModel
    {
        public string atributo { get; set; }
        public string id_grupocomponente { get; set; }
        public string descricao { get; set; }
        public string id_produto { get; set; }
        public string id_grupoempresarial { get; set; }
        public TipoAtributo tipo { get; set; }
        /// <summary>
        /// obrigatorio and bloqueado both default to false when not set.
        /// </summary>
        public bool obrigatorio { get; set; }
        public bool bloqueado { get; set; }
    }
}
