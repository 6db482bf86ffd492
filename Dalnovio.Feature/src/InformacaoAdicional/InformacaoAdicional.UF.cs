/*
 * Brazilian state abbreviations as 27 members valued 0 (AC) to 26 (TO) in declaration order.
 * Moving one changes the number of every member after it.
 */
namespace Dalnovio.Feature.InformacaoAdicional
{
    public enum UF
    {
        AC,
        AL,
        AP,
        AM,
        BA,
        CE,
        DF,
        ES,
        GO,
        MA,
        MT,
        MS,
        MG,
        PR,
        PB,
        PA,
        PE,
        PI,
        RJ,
        RN,
        RS,
        RO,
        RR,
        SC,
        SE,
        SP,
        TO
    }
}
