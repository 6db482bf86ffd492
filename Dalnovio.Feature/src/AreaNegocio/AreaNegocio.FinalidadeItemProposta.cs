/*
 * Purpose of a proposal item: Venda is 0 and Locacao is 1, with no combined member.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    public enum FinalidadeItemProposta
    {
        [Description("Venda")]
        Venda,
        [Description("Locação")]
        Locacao
    }
}
