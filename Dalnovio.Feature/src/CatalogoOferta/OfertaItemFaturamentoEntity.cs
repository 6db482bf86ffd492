/*
 * Maps one billing item line of an offer in servicos.servicoscatalogoitens, tying an offer
 * (servicocatalogo) to a billing item, ordered by quantity by default. Each line holds a quantity,
 * a base value and a finalidade, and exposes a computed total that is never stored. The parser
 * methods copy the line into request models for OfertaItemFaturamentoController, with Guids as
 * strings and finalidade as its int value.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.CatalogoOferta
{
	[Table("servicoscatalogoitens", Schema = "servicos")]
	[YodaViewOrderByAttribute("Por Quantidade", new string[] { "quantidade" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
	public class OfertaItemFaturamentoEntity : YodaEntity
	{
		public OfertaItemFaturamentoEntity()
		{
			// New lines start as Ambos until another finalidade is assigned.
			this.finalidade = Finalidade.Ambos;
		}

		// Shows the billing item's servico and descricao as two separate columns of the line.
		[ForeignKey("itemfaturamento")]
		[YodaViewForeignKeyDisplay("Item de Faturamento", "servico")]
		[YodaViewForeignKeyDisplay("Descrição do Item de Faturamento", "descricao")]
		public virtual ItemFaturamento.ItemFaturamentoEntity ItemFaturamento { get; set; }

		[Key()]
		public Guid servicocatalogoitem { get; set; }

		// A non-nullable Guid, unlike the optional keys of OfertaEntity.
		public Guid servicocatalogo { get; set; }

		public Guid itemfaturamento { get; set; }

		[YodaViewDisplayAttribute("Quantidade", DataType = YodaDataType.Numeric)]
		[YodaViewFiltered("")]
		public decimal quantidade { get; set; }

		[YodaViewDisplayAttribute("Valor", DataType = YodaDataType.Numeric)]
		[YodaViewFiltered("")]
		public decimal valorbase { get; set; }

		public Finalidade finalidade { get; set; }

		// Recomputed on every read and kept out of the mapping. For example, 3 units at 12.50 give
		// 37.50. Decimal arithmetic throws OverflowException rather than wrapping if the product
		// leaves the decimal range.
		[NotMapped]
		[YodaViewDisplayAttribute("Valor Total", DataType = YodaDataType.Numeric)]
		public decimal ValorTotal
		{
			get { return this.quantidade * this.valorbase; }
		}

		public OfertaItemFaturamentoNovoAPI ParserToOfertaItemFaturamentoNovoAPI()
		{
			var api = new OfertaItemFaturamentoNovoAPI();
			api.servicocatalogoitem = this.servicocatalogoitem.ToString();
			api.servicocatalogo = this.servicocatalogo.ToString();
			api.itemfaturamento = this.itemfaturamento.ToString();
			api.quantidade = this.quantidade;
			api.valorbase = this.valorbase;
			api.finalidade = (int)this.finalidade;
			return api;
		}

		public OfertaItemFaturamentoAlterarAPI ParserToOfertaItemFaturamentoAlterarAPI()
		{
			var api = new OfertaItemFaturamentoAlterarAPI();
			api.servicocatalogoitem = this.servicocatalogoitem.ToString();
			api.servicocatalogo = this.servicocatalogo.ToString();
			api.itemfaturamento = this.itemfaturamento.ToString();
			api.quantidade = this.quantidade;
			api.valorbase = this.valorbase;
			api.finalidade = (int)this.finalidade;
			return api;
		}

		public OfertaItemFaturamentoExcluirAPI ParserToOfertaItemFaturamentoExcluirAPI()
		{
			var api = new OfertaItemFaturamentoExcluirAPI();
			api.servicocatalogoitem = this.servicocatalogoitem.ToString();
			return api;
		}
	}
}
