/*
 * API model tagged for api_tabeladeprecocategoriaitemalterar, linking a price table category to a
 * product category with a value typed as double.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocategoriaitemalterar")]
    public class TabelaDePrecoCategoriaItemAlterarAPI : APIModel
    {
        public Guid id { get; set; }

        public Guid id_tabeladeprecocategoria { get; set; }

        public Guid id_categoriaproduto { get; set; }

        public double valor { get; set; }
    }
}
