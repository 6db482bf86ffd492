/*
 * Business state kinds valued 0 to 2 (sequence, cancellation and closing), with Sequencia as the
 * default.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    public enum TipoEstadoNegocio
    {
        [Description("Estado de Sequência")]
        Sequencia,
        [Description("Estado de Cancelamento")]
        Cancelamento,
        [Description("Estado de Fechamento")]
        Fechamento
    }
}
