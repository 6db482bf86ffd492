/*
 * Defines business document and price table kinds, each numbered 0 and 1 in order; Negocio
 * displays as "Pedido".
 */
using System.ComponentModel;

namespace Dalnovio.Feature.TabelaDePreco
{
	public enum TipoDocumentoNegocio
	{
		[Description("Pedido")]
		Negocio,
		[Description("Pedido de Serviço")]
		PedidoServico
	}

	public enum TipoTabelaDePreco
	{
		[Description("Cliente")]
		Cliente,
		[Description("Tipo de Negócio")]
		AreaNegocio
	}
}
