/*
 * Request model for api_contrato_troca_cliente that sends a contract id, a client id in
 * cliente_atual and a free-text note.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_contrato_troca_cliente")]
    public class ContratoTrocaClienteAPI : APIModel
    {
        public Guid contrato { get; set; }
        public Guid cliente_atual { get; set; }
        public string observacao { get; set; }
    }
}
