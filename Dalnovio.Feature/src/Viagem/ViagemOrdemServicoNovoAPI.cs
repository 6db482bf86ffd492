/*
 * Request model for the servicos routine api_viagemOrdemServicoNovo, with the same three Guid
 * fields as the Alterar model.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemOrdemServicoNovo")]
	public class ViagemOrdemServicoNovoAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagemordemservico { get; set; }
		public System.Guid viagem_id { get; set; }
		public System.Guid ordemservico_id { get; set; }

		#endregion Propriedades
	}
}
