/*
 * Request model for the servicos routine api_MovimentoVeiculoAlterar. Identifiers travel as
 * strings, while data and sinal keep their own types, field for field with the Novo model.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_MovimentoVeiculoAlterar")]
	public class MovimentoVeiculoAlterarAPI : Dalnovio.API.APIModel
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
