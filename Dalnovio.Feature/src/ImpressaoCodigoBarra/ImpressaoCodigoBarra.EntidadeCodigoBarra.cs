/*
 * Barcode printing targets valued 1 to 3. Because 0 is not a member, a zeroed value is unnamed.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.ImpressaoCodigoBarra
{
    public enum EntidadeCodigoBarra
    {
        [Description("Equipamentos")]
        Equipamentos = 1,
        [Description("Usuários")]
        Usuarios = 2,
        [Description("Locais de Estoque")]
        LocaisDeEstoque = 3
    }
}
