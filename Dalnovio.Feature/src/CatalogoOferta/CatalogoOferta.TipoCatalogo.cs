/*
 * Catalog kinds: Equipamento is 0 and the default, and Software is 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.CatalogoOferta
{
    public enum TipoCatalogo {
        [Description("Equipamento")]
        Equipamento,
        [Description("Software")]
        Software
    }
}
