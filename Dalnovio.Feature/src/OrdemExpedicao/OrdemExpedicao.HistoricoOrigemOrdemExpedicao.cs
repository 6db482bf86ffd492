/*
 * Origins of a shipping order history entry: Sistema 0, the default, and Usuario 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public enum HistoricoOrigemOrdemExpedicao
    {
        [Description("Sistema")]
        Sistema,
        [Description("Usuário")]
        Usuario
    }
}
