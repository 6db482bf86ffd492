/*
 * Request model for the servicos routine api_viagemEquipeAlterar. It holds Guid keys for the
 * record, trip and person, plus a motorista flag.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemEquipeAlterar")]
	public class ViagemEquipeAlterarAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagemequipe { get; set; }
		public System.Guid viagem_id { get; set; }
		public System.Guid pessoa_id { get; set; }
		public System.Boolean motorista { get; set; }

		#endregion Propriedades
	}
}
