/*
 * Model for adding an asset to a proposal, with the same six fields as the change model. Both
 * flags are false when unset.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaAtivoNovo")]
    public class PropostaAtivoNovoAPI : APIModel
    {
        public string id { get; set; }
        public string id_proposta { get; set; }
        public string id_objetoservico { get; set; }

        public bool endereco_confirmado { get; set; }

        public EnderecoAPI endereco_retirada { get; set; }

        public bool complementado { get; set; }
    }
}
