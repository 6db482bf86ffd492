/*
 * Contract email contact roles valued 0 to 2 (normal contact, legal representative and witness).
 * Normal is the default.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Contrato
{
    public enum TipoContatoEmail
    {
        [Description("Contato Normal")]
        Normal,
        [Description("Representante Legal")]
        RepresentanteLegal,
        [Description("Testemunha")]
        Testemunha
    }
}
