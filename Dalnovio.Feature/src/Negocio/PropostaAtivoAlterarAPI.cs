/*
 * Model for changing an asset on a proposal. It has flags for a confirmed address and for
 * completion, plus a pickup address.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaAtivoAlterar")]
    public class PropostaAtivoAlterarAPI : APIModel
    {
        public string id { get; set; }
        public string id_proposta { get; set; }
        public string id_objetoservico { get; set; }

        public bool endereco_confirmado { get; set; }

        public EnderecoAPI endereco_retirada { get; set; }

        public bool complementado { get; set; }

    }
}
