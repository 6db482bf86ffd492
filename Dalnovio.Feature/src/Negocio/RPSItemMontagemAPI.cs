/*
 * Carries a pedido Guid and itensmontagemfaturar, a single string rather than a collection, for
 * "api_itensmontagemgerarrps".
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itensmontagemgerarrps")]
    public class RPSItemMontagemAPI : APIModel
    {
        public System.Guid pedido { get; set; }

        public string itensmontagemfaturar { get; set; }
    }
}
