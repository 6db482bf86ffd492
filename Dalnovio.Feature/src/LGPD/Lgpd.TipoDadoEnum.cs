/*
 * Data classification valued 0 to 2: nenhum is the default, then sensivel and pessoal.
 */
namespace Dalnovio.Feature.LGPD
{
    public enum TipoDadoEnum
    {
        nenhum,
        sensivel,
        pessoal
    }
}
