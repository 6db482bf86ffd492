/*
 * API model tagged for api_tabeladeprecoexcluir, carrying only the id.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("crm", "api_tabeladeprecoexcluir")]
    public class TabelaDePrecoExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }
}
