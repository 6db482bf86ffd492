using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda; 

namespace Dalnovio.Feature.Negocio
{ 
	/// <summary>
	/// Maps the service catalogue table; rows are grouped by the "produto" column and listed by
	/// code unless another sort is chosen.
	/// </summary>
	[Table("servicoscatalogo" , Schema = "servicos")]
	[YodaGroupMode(YodaGroupMode.Conjunto, "produto", Conjunto = default(YodaTipoConjunto))]
	[YodaViewOrderBy("Por Código" , new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
	[YodaViewOrderBy("Por Descrição" , new[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class OfertaEntity : YodaEntity
	{
		[Key]
        public Guid servicocatalogo { get; set; }

		[YodaViewDisplay("Código", DataType = YodaDataType.Text)]
		[YodaViewFiltered("")]
		public string codigo { get; set; }

		[YodaViewDisplay("Descrição")]
		[YodaViewFiltered("")]
		public string descricao { get; set; }

        // Nullable ids are sent to the API through ToString(), so a null here goes out as an empty
        // string rather than as a Guid.
        public Guid? id_grupo { get; set; }

        public Guid? catalogooferta { get; set; }

        // Starts at 0 from the constructor; it is passed to the API as a plain int with no range
        // check here.
        public int tipo { get; set; }

        public Guid? id_item { get; set; }

        public Guid? produto { get; set; }

        // The inner join drops from the grid any offer that has no catalogue row.
        [ForeignKey("catalogooferta")]
        [YodaViewForeignKeyDisplay("Catálogo Oferta", "descricao")]
        [YodaViewFiltered("")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        public virtual CatalogoOfertaEntity CatalogoOferta { get; set; }

        [ForeignKey("id_item")]
        public virtual Produto.ItemEntity Item { get; set; }

        public OfertaEntity()
        {
            this.tipo = 0;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o save na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto OfertaNovoAPI</returns>
        public OfertaNovoAPI ParserToOfertaNovoAPI()
        {
            // The create and update parsers fill the same fields in the same way; a field added to
            // one should also be added to the other.
            OfertaNovoAPI ofertaNovoAPI = new OfertaNovoAPI();

            ofertaNovoAPI.oferta = this.servicocatalogo.ToString();
			ofertaNovoAPI.codigo = this.codigo;
			ofertaNovoAPI.descricao = this.descricao;
            // When catalogooferta is null this sends "", not a Guid text, so the receiver must
            // accept an empty value.
            ofertaNovoAPI.catalogodeoferta = this.catalogooferta.ToString();
            ofertaNovoAPI.tipo = this.tipo;
            ofertaNovoAPI.id_grupo = this.id_grupo.ToString();
            ofertaNovoAPI.id_item = this.id_item.ToString();

            return ofertaNovoAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o alterar na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto OfertaAlterarAPI</returns>
        public OfertaAlterarAPI ParserToOfertaAlterarAPI()
        {
            OfertaAlterarAPI ofertaAlterarAPI = new OfertaAlterarAPI();

            ofertaAlterarAPI.oferta = this.servicocatalogo.ToString();
			ofertaAlterarAPI.codigo = this.codigo;
			ofertaAlterarAPI.descricao = this.descricao;
            ofertaAlterarAPI.catalogodeoferta = this.catalogooferta.ToString();
            ofertaAlterarAPI.tipo = this.tipo;
            ofertaAlterarAPI.id_grupo = this.id_grupo.ToString();
            ofertaAlterarAPI.id_item = this.id_item.ToString();

            return ofertaAlterarAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o excluir na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto OfertaExcluirAPI</returns>
        public OfertaExcluirAPI ParserToOfertaExcluirAPI()
        {
            OfertaExcluirAPI ofertaExcluirAPI = new OfertaExcluirAPI();

            // Delete only needs the key; the other fields are left at their defaults.
            ofertaExcluirAPI.oferta = this.servicocatalogo.ToString();

            return ofertaExcluirAPI;
        }

    }
}
