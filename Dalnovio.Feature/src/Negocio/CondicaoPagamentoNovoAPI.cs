/*
 * Creates a payment condition with the same properties as CondicaoPagamentoAlterarAPI. Its
 * attribute name "api_condicaodepagamentonovo" is all lowercase, unlike the other two
 * payment-condition models.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_condicaodepagamentonovo")]
    public class CondicaoPagamentoNovoAPI : APIModel
    {

        public System.Guid propostacondicaopagamento { get; set; }

        public System.Guid id_formapagamentoservicorecorrente { get; set; }

        public System.Guid id_documento { get; set; }

        public decimal valor { get; set; }
    }
}
