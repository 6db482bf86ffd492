/*
 * Model tagged "locacoes", "api_gerarrpsfreteordemservico" that carries only the service order
 * Guid.
 */
using Dalnovio.API;
using System;
using System.Runtime.InteropServices;

namespace Dalnovio.Feature.OrdemServico
{

    [Dalnovio.API.API("locacoes", "api_gerarrpsfreteordemservico")]
    public class OrdemServicoFaturarFreteComRPSAPI : Dalnovio.API.APIModel
    {
        public Guid ordemservico { get; set; }
    }
}
