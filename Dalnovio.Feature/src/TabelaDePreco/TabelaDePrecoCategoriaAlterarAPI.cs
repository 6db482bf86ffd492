/*
 * API model tagged for api_tabeladeprecocategoriaalterar; unlike the price table models, it holds
 * the business group id as a string, not a Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocategoriaalterar")]
    public class TabelaDePrecoCategoriaAlterarAPI : APIModel
    {
        public Guid tabeladepreco { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }
    }
}
