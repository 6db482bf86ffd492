/*
 * Model for deleting a proposal billing item, identified only by propostaitemcontrato.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaItemFaturamentoExcluir")]
    public class PropostaItemFaturamentoExcluirAPI : APIModel
    {
        public string propostaitemcontrato { get; set; }        

    }
}
