/*
 * Order kinds: Fixo 0, the default, then Variável 1 (with an accented name) and Consumo 2.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoNegocioPedido
    {
        [Description("Fixo")]
        Fixo,
        [Description("Variável")]
        Variável,
        [Description("Consumo")]
        Consumo
    }
    
}
