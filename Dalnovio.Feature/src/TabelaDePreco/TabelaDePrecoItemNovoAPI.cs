/*
 * API model tagged for api_tabeladeprecoitemnovo with the same fields as the item change model;
 * TabelaDePrecoVersaoAPI holds a list of these as its itens.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecoitemnovo")]
    public class TabelaDePrecoItemNovoAPI : APIModel
    {
        public Guid id { get; set; }
        
        public Guid id_tabela_de_preco { get; set; }

        public Guid id_catalogo_de_oferta { get; set; }

        public Guid id_oferta { get; set; }

        public Guid id_oferta_item_faturamento { get; set; }

        public Guid id_item_de_faturamento { get; set; }

        public decimal valor { get; set; }
    }
}
