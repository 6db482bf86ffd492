/*
 * Request models for creating, changing and removing a billing item line of an offer.
 * OfertaItemFaturamentoEntity fills them, and OfertaItemFaturamentoController sends each one
 * through APIController.ExecuteAPI.
 */
using Newtonsoft.Json;
using Dalnovio.API;

namespace Dalnovio.Feature.CatalogoOferta
{
	[API("servicos", "api_OfertaItemFaturamentoAlterar")]
	public class OfertaItemFaturamentoAlterarAPI : APIModel
	{
		public string servicocatalogoitem { get; set; }
		public string servicocatalogo { get; set; }
		public string itemfaturamento { get; set; }
		/// <summary>
		/// Quantity and base value are copied from the entity as decimals, unchanged; the entity's
		/// computed total has no field here.
		/// </summary>
		public decimal quantidade { get; set; }
		public decimal valorbase { get; set; }
		public int finalidade { get; set; }
	}

	[API("servicos", "api_OfertaItemFaturamentoExcluir")]
	public class OfertaItemFaturamentoExcluirAPI : APIModel
	{
		public string servicocatalogoitem { get; set; }
	}

	[API("servicos", "api_OfertaItemFaturamentoNovo")]
	public class OfertaItemFaturamentoNovoAPI : APIModel
	{
		public string servicocatalogoitem { get; set; }
		public string servicocatalogo { get; set; }
		public string itemfaturamento { get; set; }
		public decimal quantidade { get; set; }
		public decimal valorbase { get; set; }
		public int finalidade { get; set; }
	}
}
