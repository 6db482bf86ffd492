/*
 * Model for creating an assembly item, reusing all the base fields unchanged.
 */
using Dalnovio.API;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagemnovo")]
    public class PedidoItemMontagemNovoAPI : PedidoItemMontagemAPI
    {

    }
}
