/*
 * Model for changing an assembly item, with every field inherited from PedidoItemMontagemAPI.
 */
using Dalnovio.API;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagemalterar")]
    public class PedidoItemMontagemAlterarAPI : PedidoItemMontagemAPI
    {
       
    }
}
