using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Deletes an asset attribute. It calls api_atributoexcluir, the same routine that
    /// AtributoExcluirAPI uses.
    /// </summary>
    [API("estoque", "api_atributoexcluir")]
    public class AtributoAtributoExcluirAPI : APIModel
    {
        public string ativoatributo { get; set; }
    }
}
