/*
 * Maps an offer row of servicos.servicoscatalogo, listed by code or by description, left-joined to
 * its catalog and linked to a product item. The parser methods build request models for
 * OfertaController. The key servicocatalogo goes out as oferta and catalogooferta goes out as
 * catalogodeoferta. Nullable Guids become strings, which are empty when unset, and tipo is passed
 * as a plain int.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.CatalogoOferta
{
	[Table("servicoscatalogo", Schema = "servicos")]
	[YodaViewOrderByAttribute("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
	[YodaViewOrderByAttribute("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, default(YodaDataType))]
	public class OfertaEntity : YodaEntity
	{
		public OfertaEntity()
		{
			// New offers start with tipo 0. Because tipo is an int rather than an enum, whatever
			// value it holds is sent unchanged.
			this.tipo = 0;
		}

		[Key()]
		public Guid servicocatalogo { get; set; }

		[YodaViewDisplayAttribute("Código", DataType = YodaDataType.Text)]
		[YodaViewFiltered("")]
		public string codigo { get; set; }

		[YodaViewDisplayAttribute("Descrição")]
		[YodaViewFiltered("")]
		public string descricao { get; set; }

		public Guid? id_grupo { get; set; }
		public Guid? catalogooferta { get; set; }
		public int tipo { get; set; }
		public Guid? id_item { get; set; }

		// The left join keeps offers with no catalog in the list, with the catalog description
		// shown as a filterable column.
		[ForeignKey("catalogooferta")]
		[YodaViewForeignKeyDisplay("Catálogo Oferta", "descricao")]
		[YodaViewFiltered("")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual CatalogoOfertaEntity CatalogoOferta { get; set; }

		// Follows id_item; unlike CatalogoOferta, it has no display or join attribute.
		[ForeignKey("id_item")]
		public virtual Produto.ItemEntity Item { get; set; }

		public OfertaNovoAPI ParserToOfertaNovoAPI()
		{
			var api = new OfertaNovoAPI();
			api.oferta = this.servicocatalogo.ToString();
			api.codigo = this.codigo;
			api.descricao = this.descricao;
			api.catalogodeoferta = this.catalogooferta.ToString();
			api.tipo = this.tipo;
			api.id_grupo = this.id_grupo.ToString();
			api.id_item = this.id_item.ToString();
			return api;
		}

		public OfertaAlterarAPI ParserToOfertaAlterarAPI()
		{
			var api = new OfertaAlterarAPI();
			api.oferta = this.servicocatalogo.ToString();
			api.codigo = this.codigo;
			api.descricao = this.descricao;
			api.catalogodeoferta = this.catalogooferta.ToString();
			api.tipo = this.tipo;
			api.id_grupo = this.id_grupo.ToString();
			api.id_item = this.id_item.ToString();
			return api;
		}

		public OfertaExcluirAPI ParserToOfertaExcluirAPI()
		{
			var api = new OfertaExcluirAPI();
			api.oferta = this.servicocatalogo.ToString();
			return api;
		}
	}
}
