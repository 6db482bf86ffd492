/*
 * Base model for an order assembly item, with no APIAttribute of its own. The insert, change and
 * delete models inherit these seven properties and add only the attribute.
 */
using Dalnovio.API;
using System;
using System.Collections.Concurrent;

namespace Dalnovio.Feature.Negocio
{
    public class PedidoItemMontagemAPI : APIModel
    {
        public Guid item_montagem { get; set; }
        public Guid documento { get; set; }
        public Guid itemfaturamento { get; set; }
        public string descricao { get; set; }
        public decimal quantidade { get; set; }
        public decimal valor_unitario { get; set; }
        public Guid? documentoitem { get; set; }
    }
}
