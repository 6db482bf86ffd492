/*
 * Assembly item origins: Pedido 0, the default, and Contrato 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoOrigemItemMontagem
    {
        [Description("Pedido")]
        Pedido,
        [Description("Contrato")]
        Contrato
    }
}
