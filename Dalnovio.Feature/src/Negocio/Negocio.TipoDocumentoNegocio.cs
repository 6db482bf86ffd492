/*
 * Negocio copy of TipoDocumentoNegocio: Negocio 0 is captioned as an order and PedidoServico 1 as
 * a service order.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoDocumentoNegocio
    {
        [Description("Pedido")]
        Negocio,
        [Description("Pedido de Serviço")]
        PedidoServico
    }

}
