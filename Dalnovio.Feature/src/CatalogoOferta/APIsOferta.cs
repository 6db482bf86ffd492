/*
 * Request models for creating, changing and removing an offer. OfertaEntity builds them from its
 * own fields, and OfertaController sends each one through APIController.ExecuteAPI.
 */
using Newtonsoft.Json;
using Dalnovio.API;

namespace Dalnovio.Feature.CatalogoOferta
{
	[API("servicos", "api_OfertaAlterar")]
	public class OfertaAlterarAPI : APIModel
	{
		/// <summary>
		/// Holds the entity's servicocatalogo key as text; all three classes use this field name
		/// for that value.
		/// </summary>
		public string oferta { get; set; }
		public string codigo { get; set; }
		public string descricao { get; set; }
		public string catalogodeoferta { get; set; }
		public int tipo { get; set; }
		public string id_grupo { get; set; }
		public string id_item { get; set; }
	}

	[API("servicos", "api_OfertaExcluir")]
	public class OfertaExcluirAPI : APIModel
	{
		public string oferta { get; set; }
	}

	[API("servicos", "api_OfertaNovo")]
	public class OfertaNovoAPI : APIModel
	{
		public string oferta { get; set; }
		public string codigo { get; set; }
		public string descricao { get; set; }
		public string catalogodeoferta { get; set; }
		public int tipo { get; set; }
		public string id_grupo { get; set; }
		public string id_item { get; set; }
	}
}
