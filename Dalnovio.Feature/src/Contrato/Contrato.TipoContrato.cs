/*
 * Contract direction with Indefinido at -1, so default(TipoContrato) is Pagamento (0), not
 * Indefinido. Recebimento is 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Contrato
{
    public enum TipoContrato
    {
        [Description("Indefinido")]
        Indefinido = -1,
        [Description("Pagamento")]
        Pagamento = 0,
        [Description("Recebimento")]
        Recebimento = 1
    }
}
