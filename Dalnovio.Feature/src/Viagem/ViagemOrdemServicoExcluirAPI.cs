/*
 * Request model for the servicos routine api_viagemOrdemServicoExcluir, holding only the link's
 * Guid key.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemOrdemServicoExcluir")]
	public class ViagemOrdemServicoExcluirAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagemordemservico { get; set; }

		#endregion Propriedades
	}
}
