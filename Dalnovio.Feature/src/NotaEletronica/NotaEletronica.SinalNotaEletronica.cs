/*
 * Electronic invoice direction: Venda 0, the default, and Compra 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.NotaEletronica
{
    public enum SinalNotaEletronica
    {
        [Description("Venda")]
        Venda,
        [Description("Compra")]
        Compra
    }
}
