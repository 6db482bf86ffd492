/*
 * Data-protection modules with lower-case names, valued 0 to 2 and without captions.
 */
namespace Dalnovio.Feature.LGPD
{
    public enum ModuloEnum
    {
        trabalhadores,
        participantes,
        motoristas
    }
}
