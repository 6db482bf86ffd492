/*
 * Stock location kinds with explicit values 0 to 9. Some names, such as Industrialização and
 * Matéria_Prima, contain accents or underscores, which C# accepts in identifiers.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoLocalDeEstoque
    {
        /// <summary>
        /// Venda is 0 and therefore the default.
        /// </summary>
        [Description("Venda")]
        Venda = 0,
        [Description("Revenda")]
        Revenda = 1,
        [Description("Uso e Consumo")]
        Uso_e_Consumo = 2,
        [Description("Imobilizado")]
        Imobilizado = 3,
        [Description("Industrialização")]
        Industrialização = 4,
        [Description("Quarentena")]
        Quarentena = 5,
        [Description("Danificado")]
        Danificado = 6,
        [Description("Compra")]
        Compra = 7,
        [Description("Matéria Prima")]
        Matéria_Prima = 8,
        [Description("Descarte")]
        Descarte = 9
    }
}
