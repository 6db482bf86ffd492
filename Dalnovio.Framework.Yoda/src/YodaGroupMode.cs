/*
 * Names four group modes: Estabelecimento, Empresa, Conjunto and GrupoEmpresarial.
 */
namespace Dalnovio.Framework.Yoda
{
    public enum YodaGroupMode
    {
        Estabelecimento,
        Empresa,
        Conjunto,
        GrupoEmpresarial
    }
}
