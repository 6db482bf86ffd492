/*
 * Email encryption schemes valued 0 to 2. The default, nenhum, is captioned as none.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.ConfiguracaoEmail
{
    public enum EsquemaCriptografia
    {
        [Description("Nenhum")]
        nenhum,
        [Description("SSL_TLS")]
        ssl_tls,
        [Description("StartTLS")]
        start_tls
    }
}
