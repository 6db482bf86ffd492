/*
 * Charge handling with values 0 and 200. Numbers between them cast to this enum are unnamed.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Contrato
{
    public enum TipoTratamentoCobranca
    {
        [Description("Liberado Sem Taxa")]
        TaxaLiberada = 0,
        [Description("Taxa Cobrada")]
        TaxaCobrada = 200
    }
}
