/*
 * TLS versions 1.0, 1.1 and 1.2 as values 0 to 2, captioned with dotted version text.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.ConfiguracaoEmail
{
    public enum VersaoTLS
    {
        [Description("v1.0")]
        v1_0,
        [Description("v1.1")]
        v1_1,
        [Description("v1.2")]
        v1_2
    }
}
