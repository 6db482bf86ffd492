/*
 * Operation purposes valued 0 to 2 (manual movement, document and import), with MovimentoManual as
 * the default.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.NotaEletronica
{
    public enum ObjetivoOperacao
    {
        [Description("Movimento Manual")]
        MovimentoManual,
        [Description("Documento")]
        Documento,
        [Description("Importação")]
        Importacao
    }
}
