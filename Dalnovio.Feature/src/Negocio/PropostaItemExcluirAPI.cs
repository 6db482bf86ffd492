/*
 * Model for deleting a proposal line, which needs only the line id.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("ns", "api_PropostaItemExcluir")]
    public class PropostaItemExcluirAPI : APIModel
    {
        public string documentoitem { get; set; }        
    }
}
