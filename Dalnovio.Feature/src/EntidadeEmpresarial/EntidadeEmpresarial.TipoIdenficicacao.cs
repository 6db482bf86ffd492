/*
 * Identification kinds 0 to 2 (legal entity, natural person and CEI), with PessoaJuridica as the
 * default.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public enum TipoIdenficicacao
    {
        [Description("Pessoa Jurídica")]
        PessoaJuridica = 0,
        [Description("Pessoa Física")]
        PessoaFisica = 1,
        [Description("CEI")]
        CEI = 2
    }
}
