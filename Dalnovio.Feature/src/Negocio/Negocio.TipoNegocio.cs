/*
 * Business kinds: Negocio 0, the default, and Encerramento 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoNegocio
    {
        [Description("Negocio")]
        Negocio,
        [Description("Encerramento")]
        Encerramento
    }
}
