/*
 * Application identifiers with explicit, non-consecutive values 0, 6 and 34. Casting any other
 * integer gives an unnamed value.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Configuracoes
{
    public enum Aplicacoes
    {
        [Description("Geral")]
        Indefinido = 0,
        [Description("dalvanixEstoque")]
        dalvanixEstoque = 6,
        [Description("dalvanixLocacoes")]
        dalvanixLocacoes = 34
    }
}
