/*
 * API model tagged for api_tabeladeprecoversaoexcluir in the locacoes area; it carries only the
 * id.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("locacoes", "api_tabeladeprecoversaoexcluir")]
    class TabelaDePrecoVersaoExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }
}
