/*
 * Model for deleting an installment. It derives straight from APIModel and carries only the
 * installment id.
 */
using Dalnovio.API;
using System;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_pedidosItensParcelasExcluir")]
    public class PedidoItemParcelaExcluirApi : APIModel
    {
        public Guid pedido_item_parcela { get; set; }
    }
}
