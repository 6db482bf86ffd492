using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Deletes an asset attribute by its key, through api_ativoatributoexcluir like the other
    /// AtivoAtributo routines.
    /// </summary>
    [API("estoque", "api_ativoatributoexcluir")]
    public class AtributoAtributoExcluirAPI : APIModel
    {
        public string ativoatributo { get; set; }
    }
}
