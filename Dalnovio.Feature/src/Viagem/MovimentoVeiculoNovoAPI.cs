/*
 * Request model for the servicos routine api_MovimentoVeiculoNovo. It has the same fields and
 * types as the Alterar model, with identifiers carried as strings.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_MovimentoVeiculoNovo")]
	public class MovimentoVeiculoNovoAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String movimentoveiculo { get; set; }
		public System.String veiculo { get; set; }
		public System.DateTime data { get; set; }
		public SinalMovimentoVeiculo sinal { get; set; }
		public System.String viagem { get; set; }
		public System.String usuario { get; set; }

		#endregion Propriedades
	}
}
