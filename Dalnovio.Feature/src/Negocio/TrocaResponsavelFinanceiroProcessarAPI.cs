/*
 * Model for changing the financial party on a proposal. Proposal, user, client and business type
 * are Guids, both dates are non-nullable, and itenscontrato carries the contract items as a single
 * string.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_trocaresponsavelfinanceiro")]
    public class TrocaResponsavelFinanceiroProcessarAPI : APIModel
    {

        public Guid proposta { get; set; }
        public DateTime datadeentrega_retirada { get; set; }
        public DateTime datadonegocio { get; set; }
        public Guid usuario { get; set; }
        public Guid cliente { get; set; }
        public Guid tiponegocio { get; set; }
        public Boolean os_virtual { get; set; }
        public string itenscontrato { get; set; }

    }
}
