/*
 * Model for creating an installment, inheriting all four fields from PedidoItemParcelaApi.
 */
using Dalnovio.API;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_pedidosItensParcelasNovo")]
    public class PedidoItemParcelaNovoApi : PedidoItemParcelaApi
    {

    }
}
