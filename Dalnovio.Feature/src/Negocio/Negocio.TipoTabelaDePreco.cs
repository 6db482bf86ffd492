/*
 * Price table kinds: Cliente 0, and AreaNegocio 1, which is captioned as business type.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoTabelaDePreco
    {
        [Description("Cliente")]
        Cliente,
        [Description("Tipo de Negócio")]
        AreaNegocio
    }
}
