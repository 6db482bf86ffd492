/*
 * Same names, values and captions as Finalidade in AreaNegocio, declared in Negocio: Ambos 0,
 * Venda 1, Locacao 2.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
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
