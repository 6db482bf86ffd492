/*
 * Adds only the locacoes api_tabeladeprecoversaonovo tag to the shared version fields.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.TabelaDePreco
{
    [APIAttribute("locacoes", "api_tabeladeprecoversaonovo")]
    class TabelaDePrecoVersaoNovoAPI : TabelaDePrecoVersaoAPI
    {
    }
}
