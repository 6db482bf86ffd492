/*
 * Model for deleting a proposal asset by its string id.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaAtivoExcluir")]
    public class PropostaAtivoExcluirAPI : APIModel
    {
        public string id { get; set; }        

    }
}
