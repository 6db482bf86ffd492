/*
 * Request model for the "servicos" endpoint api_emitirfatura_v2 that sends faturas as one string
 * plus a date.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("servicos", "api_emitirfatura_v2")]
    public class EmitirFatura_v2 : APIModel
    {
        public string faturas { get; set; }
        public DateTime data { get; set; }
    }
}
