/*
 * Adds nothing to its base; only the attribute name "api_itemmontagemequipamentoalterar" sets it
 * apart.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagemequipamentoalterar")]
    class PedidoItemMontagemEquipamentoAlterarAPI : PedidoItemMontagemEquipamentoAPI
    {
    }
}
