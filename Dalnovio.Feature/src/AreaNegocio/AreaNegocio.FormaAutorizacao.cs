/*
 * Authorization modes valued 0 to 2. The default, NãoDefinido, is captioned as defined on the
 * order.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    public enum FormaAutorizacao
    {
        [Description("Definido no pedido")]
        NãoDefinido,
        [Description("Autorizado pelo Locações SQL")]
        Autorizado,
        [Description("Autorizado no Serviços SQL")]
        Pendente
    }
}
