/*
 * Request model for the servicos routine api_MovimentoVeiculoExcluir, holding only the movement
 * key as a string.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_MovimentoVeiculoExcluir")]
	public class MovimentoVeiculoExcluirAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String movimentoveiculo { get; set; }

		#endregion Propriedades
	}
}
