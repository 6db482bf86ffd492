/*
 * Defines the states, directions, origins, difference kinds and movement kinds of a shipping order
 * and its items, each as an enum whose members carry a display text in a Description attribute.
 * None of the members here set a value, so each number is its position counted from 0, and moving
 * or inserting a member changes which member a stored number maps to.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.OrdemExpedicao
{
	public enum SituacaoOrdemExpedicao
	{
		[Description("Aberta")]
		Aberta,
		[Description("Separando")]
		Separando,
		[Description("Separado")]
		Separado,
		[Description("Embalando")]
		Embalando,
		[Description("Embalado")]
		Embalado,
		[Description("Faturando")]
		Faturando,
		[Description("Faturado")]
		Faturado,
		[Description("Contagem")]
		Contagem,
		[Description("Conferido")]
		Conferido,
		[Description("Reprovado")]
		Reprovado,
		[Description("Pendente")]
		Pendente,
		[Description("Faturado (Com Devoluções)")]
		FaturadoComDevolucoes,
		[Description("Cancelada")]
		Cancelada
	}

	public enum SinalOrdemExpedicao
	{
		[Description("Saída")]
		Saida,
		[Description("Entrada")]
		Entrada
	}

	public enum OrigemOrdemExpedicao
	{
		[Description("Atendimento")]
		Atendimento,
		[Description("Ordem de Serviço")]
		OrdemServico,
		[Description("Pedido de Venda")]
		PedidoVenda,
		[Description("Importação Nota")]
		ImportacaoNota,
		[Description("Nota Importada")]
		NotaImportada,
		[Description("Solicitação de Produtos e Serviços")]
		AtendimentoSolicitacaoProdutoServico
	}

	public enum TipoDiferencaOrdemExpedicao
	{
		[Description("Falta")]
		Falta,
		[Description("Excesso")]
		Excesso
	}

	public enum TipoMovimentacaoOrdemExpedicao
	{
		[Description("Separação")]
		Separacao,
		[Description("Embalagem")]
		Embalagem,
		[Description("Devolução")]
		Devolucao,
		[Description("Faturamento")]
		Faturamento,
		[Description("Contagem")]
		Contagem
	}

	public enum SituacaoOrdemExpedicaoItem
	{
		[Description("Aberta")]
		Aberta,
		[Description("Separando")]
		Separando,
		[Description("Separado")]
		Separado,
		[Description("Embalando")]
		Embalando,
		/// <summary>
		/// The item member Embalado displays as "Identificado", unlike the order enum, where
		/// Embalado displays as "Embalado".
		/// </summary>
		[Description("Identificado")]
		Embalado,
		[Description("Faturando")]
		Faturando,
		[Description("Faturado")]
		Faturado,
		[Description("Contagem")]
		Contagem,
		[Description("Embarcado")]
		Embarcado,
		[Description("Cancelado")]
		Cancelado
	}

	public enum SituacaoOrdemTriagem
	{
		[Description("Pendente")]
		Aberta,
		[Description("Manutenção")]
		Separada,
		[Description("Estoque")]
		Encerrada,
		[Description("Cancelada")]
		Cancelada
	}
}
