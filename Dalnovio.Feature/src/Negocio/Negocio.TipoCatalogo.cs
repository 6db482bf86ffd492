/*
 * Negocio copy of TipoCatalogo: Equipamento 0 and Software 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoCatalogo {
        [Description("Equipamento")]
        Equipamento,
        [Description("Software")]
        Software
    }
}
