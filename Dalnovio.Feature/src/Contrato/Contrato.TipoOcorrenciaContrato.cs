/*
 * Contract occurrence kinds: Adicao is 0 and the default, and Desconto is 1.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Contrato
{
    public enum TipoOcorrenciaContrato
    {
        [Description("Adiçao")]
        Adicao = 0,
        [Description("Desconto")]
        Desconto = 1
    }
}
