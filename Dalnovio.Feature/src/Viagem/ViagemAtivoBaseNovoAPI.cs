/*
 * Request model for the servicos routine api_viagemAtivoBaseNovo. Its identifiers are strings, and
 * unlike the Alterar model it has no usuario field.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemAtivoBaseNovo")]
	public class ViagemAtivoBaseNovoAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String viagemobjetoservicobase { get; set; }
		public System.String viagem { get; set; }
		public System.String produto { get; set; }
		public System.String objetoservicobase { get; set; }
		public System.Boolean viagem_retirada { get; set; }
		public System.String observacao { get; set; }

		#endregion Propriedades
	}
}
