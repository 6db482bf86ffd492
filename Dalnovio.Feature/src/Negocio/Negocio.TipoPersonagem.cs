/*
 * Party kinds valued 0 to 3 (natural person, client, establishment and project), with PessoaFisica
 * as the default.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoPersonagem
    {
        [Description("Pessoa Física")]
        PessoaFisica,
        [Description("Cliente")]
        Cliente,
        [Description("Estabelecimento")]
        Estabelecimento,
        [Description("Projeto")]
        Projeto
    }
}
