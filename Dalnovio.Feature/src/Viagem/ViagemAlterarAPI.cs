/*
 * Request model for the servicos routine api_viagemalterar. It keeps Guid, decimal and nullable
 * types, so veiculo_id, data_inicial, data_final and cliente_data_inicial may be absent. Its
 * fields match ViagemNovoAPI except that there is no grupoempresarial.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Viagem
{
	[Dalnovio.API.API("servicos", "api_viagemalterar")]
	public class ViagemAlterarAPI : Dalnovio.API.APIModel
	{
		#region Propriedades

		public System.Guid viagem { get; set; }
		public System.Nullable<System.Guid> veiculo_id { get; set; }
		public System.String codigo { get; set; }
		public System.DateTime data { get; set; }
		public System.Decimal km_inicial { get; set; }
		public System.Decimal km_final { get; set; }
		public System.Nullable<System.DateTime> data_inicial { get; set; }
		public System.Nullable<System.DateTime> data_final { get; set; }
		public Dalnovio.Feature.Viagem.TipoViagem tipoviagem { get; set; }
		public System.String veiculocliente_modelo { get; set; }
		public System.String veiculocliente_placa { get; set; }
		public System.String observacao { get; set; }
		public System.Nullable<System.DateTime> cliente_data_inicial { get; set; }

		#endregion Propriedades
	}
}
