/*
 * Request model for the servicos routine api_viagemEquipeNovo. It has the same four fields as the
 * Alterar model, with keys kept as Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemEquipeNovo")]
	public class ViagemEquipeNovoAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagemequipe { get; set; }
		public System.Guid viagem_id { get; set; }
		public System.Guid pessoa_id { get; set; }
		public System.Boolean motorista { get; set; }

		#endregion Propriedades
	}
}
