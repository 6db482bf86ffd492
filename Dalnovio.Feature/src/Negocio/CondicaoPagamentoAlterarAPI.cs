/*
 * Changes a payment condition keyed by propostacondicaopagamento. It has the same four properties
 * as CondicaoPagamentoNovoAPI, with valor kept as a decimal amount.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_CondicaoPagamentoAlterar")]
    public class CondicaoPagamentoAlterarAPI : APIModel
    {

        public System.Guid propostacondicaopagamento { get; set; }

        public System.Guid id_formapagamentoservicorecorrente { get; set; }

        public System.Guid id_documento { get; set; }

        public decimal valor { get; set; }
    }
}
