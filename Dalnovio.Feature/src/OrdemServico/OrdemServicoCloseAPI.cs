/*
 * Model tagged "servicos", "api_ordemservicofechar" that carries the order and user as Guid values
 * and a DevolucoesAntecipadasNovoAPI object, which stays null unless set.
 */
using Dalnovio.API;
using Dalnovio.Feature.Contrato;
using System;
using System.Runtime.InteropServices;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemservicofechar")]
    public class OrdemServicoCloseAPI : Dalnovio.API.APIModel
    {
        public Guid ordemservico { get; set; }
        public DevolucoesAntecipadasNovoAPI devolucaoantecipada { get; set; }

        public Guid usuario { get; set; }
    }
}
