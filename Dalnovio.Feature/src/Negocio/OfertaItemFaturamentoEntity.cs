using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.ItemFaturamento;


namespace Dalnovio.Feature.Negocio
{ 
	/// <summary>
	/// Items of a catalogue offer; servicocatalogo links each row to its OfertaEntity, and the
	/// default sort is by quantity.
	/// </summary>
	[Table("servicoscatalogoitens" , Schema = "servicos")]
	[YodaViewOrderBy("Por Quantidade" , new[] { "quantidade" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class OfertaItemFaturamentoEntity : YodaEntity
	{
        // Both display attributes read from the one joined billing item, showing its service code
        // and its description as two columns.
        [ForeignKey("itemfaturamento")]
        [YodaViewForeignKeyDisplay("Item de Faturamento", "servico")]
        [YodaViewForeignKeyDisplay("Descrição do Item de Faturamento", "descricao")]
        public virtual ItemFaturamentoEntity ItemFaturamento { get; set; }

		[Key]
        public Guid servicocatalogoitem { get; set; }

        public Guid servicocatalogo { get; set; }

        public Guid itemfaturamento { get; set; }

		[YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
		[YodaViewFiltered("")]
		public decimal quantidade { get; set; }

		[YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
		[YodaViewFiltered("")]
		public decimal valorbase { get; set; }

        // Sent to the API as its underlying int, so reordering or renumbering the enum members
        // changes the stored values.
        public Finalidade finalidade { get; set; }

        /// <summary>
        /// Armazena o valorbase * quantidade
        /// </summary>
        [NotMapped]
        [YodaViewDisplay("Valor Total", DataType = YodaDataType.Numeric)]
        public decimal ValorTotal
        {
            // Computed on each read and not stored; for example quantidade 2.5 and valorbase 10.00
            // give 25.000. Decimal multiplication keeps both scales, and a result that is too
            // large throws OverflowException.
            get
            {
                return this.quantidade * this.valorbase;
            }
        }

        public OfertaItemFaturamentoEntity()
        {
            // New items default to Ambos; when a row is loaded from the database this is replaced
            // by the stored value.
            this.finalidade = Finalidade.Ambos;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o save na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto OfertaItemFaturamentoNovoAPI</returns>
        public OfertaItemFaturamentoNovoAPI ParserToOfertaItemFaturamentoNovoAPI()
        {
            OfertaItemFaturamentoNovoAPI ofertaItemFaturamentoNovoAPI = new OfertaItemFaturamentoNovoAPI();

            // Non-null Guids are sent as text, so an unset key goes out as
            // "00000000-0000-0000-0000-000000000000" and not as an empty string.
            ofertaItemFaturamentoNovoAPI.servicocatalogoitem = this.servicocatalogoitem.ToString();
            ofertaItemFaturamentoNovoAPI.servicocatalogo = this.servicocatalogo.ToString();
			ofertaItemFaturamentoNovoAPI.itemfaturamento = this.itemfaturamento.ToString();
			ofertaItemFaturamentoNovoAPI.quantidade = this.quantidade;
			ofertaItemFaturamentoNovoAPI.valorbase = this.valorbase;
            ofertaItemFaturamentoNovoAPI.finalidade = (int)this.finalidade;

            return ofertaItemFaturamentoNovoAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o alterar na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto OfertaItemFaturamentoAlterarAPI</returns>
        public OfertaItemFaturamentoAlterarAPI ParserToOfertaItemFaturamentoAlterarAPI()
        {
            OfertaItemFaturamentoAlterarAPI ofertaItemFaturamentoAlterarAPI = new OfertaItemFaturamentoAlterarAPI();

            ofertaItemFaturamentoAlterarAPI.servicocatalogoitem = this.servicocatalogoitem.ToString();
            ofertaItemFaturamentoAlterarAPI.servicocatalogo = this.servicocatalogo.ToString();
			ofertaItemFaturamentoAlterarAPI.itemfaturamento = this.itemfaturamento.ToString();
			ofertaItemFaturamentoAlterarAPI.quantidade = this.quantidade;
			ofertaItemFaturamentoAlterarAPI.valorbase = this.valorbase;
            ofertaItemFaturamentoAlterarAPI.finalidade = (int)this.finalidade;

            return ofertaItemFaturamentoAlterarAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o excluir na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto OfertaItemFaturamentoExcluirAPI</returns>
        public OfertaItemFaturamentoExcluirAPI ParserToOfertaItemFaturamentoExcluirAPI()
        {
            OfertaItemFaturamentoExcluirAPI ofertaItemFaturamentoExcluirAPI = new OfertaItemFaturamentoExcluirAPI();

            // Delete needs only the item key.
            ofertaItemFaturamentoExcluirAPI.servicocatalogoitem = this.servicocatalogoitem.ToString();

            return ofertaItemFaturamentoExcluirAPI;
        }

    }
}
