/*
 * Pending-item kinds with short upper-case names INUT 0, TROCA 1 and TRANSF 2. The captions carry
 * the full words.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Contrato
{
    public enum TipoPendencia
    {
        [Description("Inutilizados")]
        INUT = 0,
        [Description("Troca de Peças")]
        TROCA = 1,
        [Description("Tranformação")]
        TRANSF = 2
    }
}
