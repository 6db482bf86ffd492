/*
 * Model tagged "public", "api_faturaitemmontagem" that carries an order Guid and a single string,
 * itensmontagemfaturar.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("public", "api_faturaitemmontagem")]
    public class OrdemServicoFaturaItemMontagemAPI : Dalnovio.API.APIModel
    {

        public System.Guid pedido { get; set; }

        public string itensmontagemfaturar { get; set; }

    }
}
