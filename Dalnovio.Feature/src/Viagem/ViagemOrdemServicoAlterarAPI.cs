/*
 * Request model for the servicos routine api_viagemOrdemServicoalterar, linking a trip and a
 * service order by Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemOrdemServicoalterar")]
	public class ViagemOrdemServicoAlterarAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagemordemservico { get; set; }
		public System.Guid viagem_id { get; set; }
		public System.Guid ordemservico_id { get; set; }

		#endregion Propriedades
	}
}
