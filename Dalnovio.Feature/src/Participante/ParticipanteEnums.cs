/*
 * Defines a participant's legal kind and payment standing as enums with explicit numbers, so
 * member order does not change stored values; PessoaFisicaGeral is 90.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Participante
{
	public enum Qualificacao
    {
        [Description("Pessoa Jurídica")]
        PessoaJuridicaGeral = 0,

        [Description("Pessoa Física")]
        PessoaFisicaGeral = 90
    }

    public enum SituacaoPagamento
	{
		[Description("Nenhum")]
		Nenhum = 0,
		[Description("Adimplente")]
		Adimplente = 1,
		[Description("Inadimplente")]
		Inadimplente = 2
	}
}
