/*
 * Internal, because no access modifier is given. It pairs the contrato and pedido_id Guids with
 * usa_entrega_parcial.
 */
using System;

namespace Dalnovio.Feature.Contrato
{

    interface IContratoEntity
    {
        System.Guid contrato { get; set; }
        System.Guid pedido_id { get; set; }
        bool usa_entrega_parcial { get; set; }
    }

}
