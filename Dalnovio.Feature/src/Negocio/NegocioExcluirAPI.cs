/*
 * Holds only documento and the same operation name as EncerramentoExcluirAPI.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_NegocioExcluir")]
    public class NegocioExcluirAPI : APIModel
    {
        public string documento { get; set; }
    }
}
