/*
 * API model tagged with the crm area and the api_tabeladeprecoalterar name, carrying a price
 * table's id, business group, code, description, optional client and type.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecoalterar")]
    public class TabelaDePrecoAlterarAPI : APIModel
    {
        public Guid id { get; set; }

        public Guid id_grupoempresarial { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public Guid? id_cliente { get; set; }

        public TipoTabelaDePreco tipo { get; set; }
    }
}
