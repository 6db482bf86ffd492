/*
 * API model tagged for api_tabeladeprecocategorianovo, naming the owning price table by Guid and
 * the business group as a string.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocategorianovo")]
    public class TabelaDePrecoCategoriaNovoAPI : APIModel
    {
        public Guid tabeladepreco { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }
    }
}
