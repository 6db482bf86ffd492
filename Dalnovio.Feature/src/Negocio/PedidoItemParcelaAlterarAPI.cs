/*
 * Model for changing an order-item installment, inheriting its four fields from
 * PedidoItemParcelaApi.
 */
using Dalnovio.API;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_pedidosItensParcelasAlterar")]
    public class PedidoItemParcelaAlterarApi : PedidoItemParcelaApi
    {
       
    }
}
