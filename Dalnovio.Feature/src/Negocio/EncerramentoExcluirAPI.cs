/*
 * Holds only documento and carries the operation name "api_NegocioExcluir", the same as
 * NegocioExcluirAPI.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_NegocioExcluir")]
    public class EncerramentoExcluirAPI : APIModel
    {
        public string documento { get; set; }
    }
}
