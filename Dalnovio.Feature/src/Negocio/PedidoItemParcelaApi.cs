/*
 * Base model for an order-item installment, with no APIAttribute: id, due date, amount and
 * document. The insert and change models inherit it.
 */
using Dalnovio.API;
using System;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    public class PedidoItemParcelaApi : APIModel
    {
        public Guid pedido_item_parcela { get; set; }
        public DateTime vencimento { get; set; }
        public decimal valor { get; set; }
        public Guid documento { get; set; }
    }
}
