/*
 * Adds nothing to its base; only the attribute name "api_itemmontagemequipamentoexcluir" sets it
 * apart.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagemequipamentoexcluir")]
    class PedidoItemMontagemEquipamentoExcluirAPI : PedidoItemMontagemEquipamentoAPI
    {
    }
}
