/*
 * Request models for creating, changing and removing an offer catalog. CatalogoOfertaEntity fills
 * them, turning Guid and enum fields into strings and an int, and CatalogoOfertaController passes
 * each one to APIController.ExecuteAPI.
 */
using Newtonsoft.Json;
using Dalnovio.API;

namespace Dalnovio.Feature.CatalogoOferta
{
	[API("servicos", "api_CatalogoDeOfertaAlterar")]
	public class CatalogoOfertaAlterarAPI : APIModel
	{
		public string catalogodeoferta { get; set; }
		public string codigo { get; set; }
		public string descricao { get; set; }
		public string id_grupoempresarial { get; set; }
		public string catalogodeoferta_pai { get; set; }
		public int tipo { get; set; }
	}

	/// <summary>
	/// Removal carries only the catalog key, as text.
	/// </summary>
	[API("servicos", "api_CatalogoDeOfertaExcluir")]
	public class CatalogoOfertaExcluirAPI : APIModel
	{
		public string catalogodeoferta { get; set; }
	}

	[API("servicos", "api_CatalogoDeOfertaNovo")]
	public class CatalogoOfertaNovoAPI : APIModel
	{
		public string catalogodeoferta { get; set; }
		public string codigo { get; set; }
		public string descricao { get; set; }
		public string id_grupoempresarial { get; set; }
		public string catalogodeoferta_pai { get; set; }
		public int tipo { get; set; }
	}
}
