/*
 * Request model for the servicos routine api_viagemAtivoBaseAlterar, with identifiers as strings.
 * It carries a usuario field that ViagemAtivoBaseNovoAPI lacks, and viagem_retirada is a plain
 * flag.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemAtivoBaseAlterar")]
	public class ViagemAtivoBaseAlterarAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.String viagemobjetoservicobase { get; set; }
		public System.String viagem { get; set; }
		public System.String produto { get; set; }
		public System.String objetoservicobase { get; set; }
		public System.Boolean viagem_retirada { get; set; }
		public System.String observacao { get; set; }
		public System.String usuario { get; set; }

		#endregion Propriedades
	}
}
