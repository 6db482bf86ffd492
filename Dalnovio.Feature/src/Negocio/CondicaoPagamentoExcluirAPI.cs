/*
 * Identifies the payment condition to delete by its propostacondicaopagamento Guid only.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_CondicaoPagamentoExcluir")]
    public class CondicaoPagamentoExcluirAPI : APIModel
    {
        public System.Guid propostacondicaopagamento { get; set; }
    }
}
