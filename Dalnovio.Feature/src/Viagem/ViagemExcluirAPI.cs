/*
 * Request model for the servicos routine api_viagemexcluir, carrying just the trip Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemexcluir")]
	public class ViagemExcluirAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagem { get; set; }

		#endregion Propriedades
	}
}
