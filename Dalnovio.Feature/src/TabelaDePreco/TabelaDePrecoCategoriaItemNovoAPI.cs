/*
 * API model tagged for api_tabeladeprecocategoriaitemnovo; its value is a double, while the price
 * table item models use decimal.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocategoriaitemnovo")]
    public class TabelaDePrecoCategoriaItemNovoAPI : APIModel
    {
        public Guid id { get; set; }

        public Guid id_tabeladeprecocategoria { get; set; }

        public Guid id_categoriaproduto { get; set; }

        public double valor { get; set; }
    }
}
