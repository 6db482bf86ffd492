/*
 * Request model for the servicos routine api_viagemAtivoBaseExcluir, holding only the record key
 * as a string.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemAtivoBaseExcluir")]
	public class ViagemAtivoBaseExcluirAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String viagemobjetoservicobase { get; set; }

		#endregion Propriedades
	}
}
