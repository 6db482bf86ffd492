/*
 * Request model for the servicos routine api_viagemEquipeExcluir, carrying only the viagemequipe
 * Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemEquipeExcluir")]
	public class ViagemEquipeExcluirAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagemequipe { get; set; }

		#endregion Propriedades
	}
}
