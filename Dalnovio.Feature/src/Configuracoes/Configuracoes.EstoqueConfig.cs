/*
 * Holds one setting key, EtiquetaDeVolume, fixed at 999. Zero is not a member.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Configuracoes
{
    public enum EstoqueConfig
    {
        [Description("EtiquetaDeVolume")]
        EtiquetaDeVolume = 999
    }
}
