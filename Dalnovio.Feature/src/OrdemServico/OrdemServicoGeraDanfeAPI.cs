/*
 * Model tagged "servicos", "gera_danfe_os_entrega" that carries the user and order Guids, an itens
 * string and an invertido flag, which defaults to false.
 */
using Dalnovio.API;
using System;
using System.Runtime.InteropServices;

namespace Dalnovio.Feature.OrdemServico
{

    [Dalnovio.API.API("servicos", "gera_danfe_os_entrega")]
    public class OrdemServicoGeraDanfeAPI : Dalnovio.API.APIModel
    {
        public Guid usuario { get; set; }
        public Guid ordemservico { get; set; }
        public string itens { get; set; }
        public bool invertido { get; set; }
    }
}
