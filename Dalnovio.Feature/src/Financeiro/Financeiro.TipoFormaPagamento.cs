/*
 * Payment method kinds with explicit consecutive values 0 to 10. The default, Boleto, is 0, and
 * the explicit numbers keep each value fixed even if members are reordered.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Financeiro
{
    public enum TipoFormaPagamento
    {
        [Description("Boleto")]
        Boleto = 0,
        [Description("Cartão Crédito")]
        CartaoCredito = 1,
        [Description("Cartão Débito")]
        CartaoDebito = 2,
        [Description("Cheque")]
        Cheque = 3,
        [Description("Cheque Pré-Datado")]
        ChequePre = 4,
        [Description("Carnê")]
        Carne = 5,
        [Description("Dinheiro")]
        Dinheiro = 6,
        [Description("Fatura")]
        Fatura = 7,
        [Description("Vale")]
        Vale = 8,
        [Description("Débito Automático")]
        DebitoAutomatico = 9,
        /// <summary>
        /// Deposito is the highest at 10, so 11 is the next unused number.
        /// </summary>
        [Description("Depósito em Conta")]
        Deposito = 10
    }
}
