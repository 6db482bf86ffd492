/*
 * API model tagged for api_tabeladeprecoitemexcluir; only the item's id is sent.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecoitemexcluir")]
    public class TabelaDePrecoItemExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }
}
