/*
 * Model for deleting an assembly item. It still inherits and carries all the base fields.
 */
using Dalnovio.API;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagemexcluir")]
    public class PedidoItemMontagemExcluirAPI : PedidoItemMontagemAPI
    {
        
    }
}
