/*
 * Maps an offer catalog row of servicos.catalogosdeofertas, ordered by code by default, with
 * catalogs nesting through a nullable parent key that joins back to the same table. The parser
 * methods copy the row into request models for CatalogoOfertaController. Guids become strings and
 * the tipo enum becomes its int value. The business group always comes from the current session,
 * not from the row.
 */
using Newtonsoft.Json;

using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.CatalogoOferta
{
	[Table("catalogosdeofertas", Schema = "servicos")]
	[YodaViewOrderByAttribute("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
	public class CatalogoOfertaEntity : YodaEntity
	{
		[Key()]
		public Guid catalogodeoferta { get; set; }

		[YodaViewDisplayAttribute("Código", DataType = YodaDataType.Text)]
		[YodaViewFiltered("")]
		public string codigo { get; set; }

		[YodaViewDisplayAttribute("Descrição")]
		[YodaViewFiltered("")]
		public string descricao { get; set; }

		public Guid? id_grupoempresarial { get; set; }

		// Null marks a top-level catalog; the tree attribute links this value to the
		// catalogodeoferta of the parent row.
		[YodaViewTreeParent("catalogodeoferta")]
		public Guid? catalogodeoferta_pai { get; set; }

		public TipoCatalogo tipo { get; set; }

		// The left join keeps catalogs without a parent in the list, with the parent's code shown
		// under Pai.
		[ForeignKey("catalogodeoferta_pai")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		[YodaViewForeignKeyDisplay("Pai", "codigo")]
		public virtual CatalogoOfertaEntity CatalogoDeOfertaPai { get; set; }

		public CatalogoOfertaNovoAPI ParserToCatalogoOfertaNovoAPI()
		{
			var api = new CatalogoOfertaNovoAPI();
			api.catalogodeoferta = this.catalogodeoferta.ToString();
			api.codigo = this.codigo;
			api.descricao = this.descricao;
			api.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
			// A null parent becomes an empty string here, because a Nullable with no value returns
			// an empty string from ToString.
			api.catalogodeoferta_pai = this.catalogodeoferta_pai.ToString();
			api.tipo = (int)this.tipo;
			return api;
		}

		public CatalogoOfertaAlterarAPI ParserToCatalogoOfertaAlterarAPI()
		{
			var api = new CatalogoOfertaAlterarAPI();
			api.catalogodeoferta = this.catalogodeoferta.ToString();
			api.codigo = this.codigo;
			api.descricao = this.descricao;
			api.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
			api.catalogodeoferta_pai = this.catalogodeoferta_pai.ToString();
			api.tipo = (int)this.tipo;
			return api;
		}

		public CatalogoOfertaExcluirAPI ParserToCatalogoOfertaExcluirAPI()
		{
			var api = new CatalogoOfertaExcluirAPI();
			api.catalogodeoferta = this.catalogodeoferta.ToString();
			return api;
		}
	}
}
