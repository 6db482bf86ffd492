/*
 * Defines asset, asset-history, attribute, category, accounting-link and movement states as enums
 * with explicit numbers and Description display texts. The numbers skip: SituacaoAtivo uses 4, 5,
 * 7, 8 and 10 to 14, while LocacoesAtivoSituacao numbers Locado, Inativo and Vendido 0 to 2, so a
 * number from one enum does not name the same state in the other.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Produto
{
	public enum LocacoesAtivoSituacao
	{
		[Description("Locado")]
		Locado = 0,
		[Description("Inativo")]
		Inativo = 1,
		[Description("Vendido")]
		Vendido = 2
	}
	public enum SituacaoAtivo
	{
		[Description("Disponível")]
		Disponivel = 4,
		[Description("Locado")]
		Locado = 5,
		[Description("Vendido")]
		Vendido = 7,
		[Description("Inativo")]
		Inativo = 8,
		[Description("Transporte")]
		Transporte = 10,
		[Description("Triagem")]
		Triagem = 11,
		[Description("Manutençao")]
		Manutencao = 12,
		[Description("Separado")]
		Separado = 13,
        [Description("Manualmente Indisponibilizado")]
        Manualmente_Indisponibilizado = 14
	}
	public enum SituacaoHistoricoAtivo
	{
		/// <summary>
		/// antigo_Disponivel and Disponivel are both 5, so converting 5 back to a name gives one
		/// name for both.
		/// </summary>
		[Description("Disponível")]
		antigo_Disponivel = 5,
		[Description("Disponível")]
		Disponivel = 5,
		[Description("Locado")]
		Locado = 6,
		[Description("Vendido")]
		Vendido = 7,
		[Description("Inativo")]
		Inativo = 8
	}

	public enum TipoAtributo
	{
		[Description("Componente")]
		Componente = 0,
		[Description("Afirmação")]
		Afirmacao = 1
	}

	public enum TipoCategoriaAtivo
	{
		[Description("Equipamento")]
		Equipamento = 0,
		[Description("Software")]
		PessoaFisica = 1
	}


    public enum IntegradoComContabil
    {
        [Description("Nunca")]
        Nunca = 0,
        [Description("Sempre")]
        Sempre = 1,
        [Description("Perguntar quando criado um novo bem")]
        perguntar = 2
    }
    
    public enum SituacaoMovimento
    {
        [Description("Em Aberto")]
        Aberto = 0,
        [Description("Processado")]
        Processado = 1,
        [Description("Cancelado")]
        Cancelado = 2
    }
}
