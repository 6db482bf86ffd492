/*
 * API model tagged for api_tabeladeprecocopiar: the Guid of the table to copy, the new code and
 * description, and the copiarzerado flag.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocopiar")]
    public class TabelaDePrecoCopiarAPI : APIModel
    {
        public Guid tabelacopiada { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public bool copiarzerado { get; set; }
    }
}
