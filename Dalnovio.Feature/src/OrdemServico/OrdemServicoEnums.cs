/*
 * Lists the states, categories, origins and related choices for service orders, each as an enum
 * with display texts in Description attributes. Members without explicit values are numbered from
 * 0 in declaration order, so SituacaoOrdemServico.Cancelada is 5.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.OrdemServico
{
	public enum SituacaoOrdemServico
	{
		[Description("Preliminar")]
		Preliminar,
		[Description("Agendada")]
		Agendada,
		[Description("Encerrada")]
		Encerrada,
		[Description("Faturada sem Cobrança")]
		FaturadaSemCobranca,
		[Description("Faturada")]
		Faturada,
		[Description("Cancelada")]
		Cancelada
	}

	public enum OrdemServicoCategoria
	{
		[Description("Entrega")]
		Entrega,
		[Description("Retirada")]
		Retirada,
		[Description("Manutenção")]
		Manutencao,
		[Description("Entrega - Troca")]
		EntregaTroca,
		[Description("Retirada - Troca")]
		RetiradaTroca,
		[Description("Transf. End. Entrega")]
		TransferenciaEntrega,
		[Description("Transf. End. Retirada")]
		TransferenciaRetirada
	}

	public enum SituacaoViagemAtivoBase
	{
		[Description("Não informado")]
		NaoInformado,
		[Description("Sim")]
		Sim,
		[Description("Não")]
		Nao,
		[Description("Reenviar")]
		Reenviar
	}

	public enum OrigemOrdemServico
    {
		/// <summary>
		/// Numbered in order: Manual 0, Pedido 1, Atendimento 2, Automatica 3; the trailing comma
		/// after the last member is allowed and adds no member.
		/// </summary>
		[Description("Manual")]
		Manual,
		[Description("Pedido")]
		Pedido,
		[Description("Atendimento")]
		Atendimento ,
		[Description("Automática")]
		Automatica,
	}

    /// <summary>
    /// The display texts differ from the member names: Aberta shows "Pendente", Separada
    /// "Manutenção" and Encerrada "Estoque".
    /// </summary>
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

	public enum SituacaoCustoOperacional
    {
		[Description("Aberto")]
		Aberto,
		[Description("Encerrado")]
		Encerrado,
	}

	public enum AcaoManutencao
	{
		[Description("Trocado")]
		Trocado,
		[Description("Reparado")]
		Reparado
	}
}
