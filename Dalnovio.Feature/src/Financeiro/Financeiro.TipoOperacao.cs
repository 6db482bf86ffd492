/*
 * Operation kinds valued 1 and 2. Because 0 is not a member, a zeroed value is unnamed.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Financeiro
{
    public enum TipoOperacao
    {
        [Description("Débito")]
        Debito = 1,
        [Description("Crédito a Vista")]
        CartaoCredito = 2
    }
}
