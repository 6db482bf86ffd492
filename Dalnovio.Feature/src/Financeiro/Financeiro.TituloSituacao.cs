/*
 * Receivable title states with explicit values 0 to 8. Aberto is 0 and the default, and Quitado is
 * 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Financeiro
{
    public enum TituloSituacao
    {
        [Description("Aberto")]
        Aberto = 0,
        [Description("Quitado")]
        Quitado = 1,
        [Description("Débito")]
        Debito = 2,
        [Description("Cancelado")]
        Cancelado = 3,
        [Description("Protestado")]
        Protestado = 4,
        [Description("Estornado")]
        Estornado = 5,
        [Description("Agendado")]
        Agendado = 6,
        [Description("Suspenso")]
        Suspenso = 7,
        /// <summary>
        /// AbertoDescontado is last at 8, so 9 is the next unused number.
        /// </summary>
        [Description("Aberto - Descontado")]
        AbertoDescontado = 8

    }
}
