/*
 * API model tagged for api_tabeladepreconovo; its fields match the price table change model,
 * including the optional client id and the table type.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladepreconovo")]
    public class TabelaDePrecoNovoAPI : APIModel
    {
        public Guid id { get; set; }

        public Guid id_grupoempresarial { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public Guid? id_cliente { get; set; }

        public TipoTabelaDePreco tipo { get; set; }
    }
}
