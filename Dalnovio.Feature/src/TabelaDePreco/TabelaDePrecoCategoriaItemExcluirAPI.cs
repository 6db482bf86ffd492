/*
 * API model tagged for api_tabeladeprecocategoriaitemexcluir; it repeats every field of the
 * category item change model, not just the id.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecocategoriaitemexcluir")]
    public class TabelaDePrecoCategoriaItemExcluirAPI : APIModel
    {
        public Guid id { get; set; }

        public Guid id_tabeladeprecocategoria { get; set; }

        public Guid id_categoriaproduto { get; set; }

        public double valor { get; set; }
    }
}
