/*
 * Model that carries the proposal and user Guids for processing a proposal.
 */
using System;
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "processar_proposta_v2")]
    public class NegocioProcessarAPI : APIModel
    {

        public Guid a_proposta { get; set; }
        public Guid a_usuario { get; set; }

    }
}
