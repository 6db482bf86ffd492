/*
 * API model tagged for api_tabeladeprecoentregacopiar; its fields match the price table copy model
 * exactly, and only the tagged name differs.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecoentregacopiar")]
    public class TabelaDePrecoEntregaCopiarAPI : APIModel
    {
        public Guid tabelacopiada { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public bool copiarzerado { get; set; }
    }
}
