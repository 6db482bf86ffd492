/*
 * Adds nothing to its base; only the attribute name "api_itemmontagemequipamentonovo" sets it
 * apart.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagemequipamentonovo")]
    class PedidoItemMontagemEquipamentoNovoAPI : PedidoItemMontagemEquipamentoAPI
    {
    }
}
