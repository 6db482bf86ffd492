/*
 * Negocio copy of FinalidadeItemProposta: Venda 0 and Locacao 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum FinalidadeItemProposta
    {
        [Description("Venda")]
        Venda,
        [Description("Locação")]
        Locacao
    }
}
