/*
 * API model tagged for api_tabelaPrecoDeEntregaItemAlterar in the ns area: one delivery price row
 * with a CEP range kept as strings, a value and a description.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("ns", "api_tabelaPrecoDeEntregaItemAlterar")]
    public class TabelaPrecoDeEntregaItemAlterarAPI : APIModel
    {
        public Guid id { get; set; }
        public string cep_inicial { get; set; }
        public string cep_final { get; set; }
        public decimal valor { get; set; }
        public Guid id_tabela_preco_de_entrega { get; set; }
        public string descricao { get; set; }
    }
}
