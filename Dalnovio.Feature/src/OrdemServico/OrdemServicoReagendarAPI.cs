/*
 * Model for api_ordemservicoreagendar in servicos, carrying only an ordemservico string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_ordemservicoreagendar")]
    public class OrdemServicoReagendarAPI : APIModel
    {
        public string ordemservico { get; set; }
    }
}
