/*
 * Defines trip states, categories and types and vehicle movement directions as enums numbered from
 * 0 in declaration order, each member with a Description display text.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Viagem
{
	public enum SituacaoViagem
	{
		[Description("Preliminar")]
		Preliminar,
		[Description("Em andamento")]
		EmAndamento,
		/// <summary>
		/// Encerrada displays as "Realizada".
		/// </summary>
		[Description("Realizada")]
		Encerrada,
		[Description("Cancelada")]
		Cancelada
	}

	public enum CategoriaViagem
	{
		[Description("Entrega")]
		Entrega,
		[Description("Retirada")]
		Retirada,
		[Description("Manutenção")]
		Manutencao
	}

	public enum TipoViagem
	{
		[Description("Estabelecimento")]
		Estabelecimento,
		/// <summary>
		/// ProprioCliente displays as "Cliente".
		/// </summary>
		[Description("Cliente")]
		ProprioCliente
	}
	public enum SinalMovimentoVeiculo
	{
		[Description("Saída")]
		Saida,
		[Description("Entrada")]
		Entrada
	}

}
