/*
 * The class has no access modifier, so it is internal to this assembly.
 */
namespace Dalnovio.Feature.ResponsavelFinanceiro.source.api
{
    class ResponsavelFinanceiroAlterarAPI
    {
    }
}
