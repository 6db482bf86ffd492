/*
 * Model for deleting a proposal option by its string id.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaExcluir")]
    public class PropostaExcluirAPI : APIModel
    {
        public string propostaopcao { get; set; }        

    }
}
