/*
 * Purpose values 0 to 2. The default value 0 is Ambos, which covers both sale and rental.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    public enum Finalidade
    {
        [Description("Venda e Locação")]
        Ambos,
        [Description("Venda")]
        Venda,
        [Description("Locação")]
        Locacao
    }
}
