/*
 * Maps a billing item line of a proposal in crm.negociospropostasitenscontratos and copies it into
 * create, change and delete payloads. Guid keys become strings and the decimal amounts are copied
 * unchanged. The create and change payloads carry the same fields, and the delete payload carries
 * only the key. Listings join the billing item to show its code and description, and they sort by
 * quantity by default.
 */
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
	[Table(name: "negociospropostasitenscontratos", Schema = "crm")]
	[YodaViewOrderByAttribute("Por Quantidade", new string[] { "item_quantidade" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class PropostaItemFaturamentoEntity : YodaEntity
    {
		// Left join, so lines whose item_id is null still appear in listings.
		[ForeignKey("item_id")]
		[YodaViewForeignKeyDisplayAttribute("Item de Fat. Código", "servico", DataType = YodaDataType.Integer)]
		[YodaViewForeignKeyDisplayAttribute("Item de Fat. Descrição", "descricao")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual ItemFaturamentoEntity ItemFaturamento { get; set; }
			
		[Key]		
		public System.Guid propostaitemcontrato { get; set; }
		public Guid id_documento { get; set; }
		public Guid linha_id { get; set; }
		// item_id and item_owner are nullable; Nullable<Guid>.ToString turns a missing value into
		// an empty string in the payloads.
		public Guid? item_id { get; set; }
		public Guid? item_owner { get; set; }
		public decimal item_quantidade { get; set; }
		public decimal item_valorunitario { get; set; }
		public decimal item_desconto { get; set; }
		public decimal item_valor_total { get; set; }
		public Guid id_documento_item { get; set; }
		public decimal? item_quantidadeatual { get; set; }


        public PropostaItemFaturamentoNovoAPI ParserToPropostaItemFaturamentoNovoAPI()
        {
            var result = new PropostaItemFaturamentoNovoAPI();

            result.propostaitemcontrato = this.propostaitemcontrato.ToString();
            result.id_documento = this.id_documento.ToString();
            result.linha_id = this.linha_id.ToString();
            result.item_id = this.item_id.ToString();
            result.item_owner = this.item_owner.ToString();
            result.item_quantidade = this.item_quantidade;
            result.item_valorunitario = this.item_valorunitario;
            result.item_desconto = this.item_desconto;
            // The total is copied as stored, and nothing here recomputes it from quantity, unit
            // price and discount. For example, quantity 2 at 10.00 with discount 1.00 sends
            // whatever item_valor_total already holds.
            result.item_valor_total = this.item_valor_total;
            result.id_documento_item = this.id_documento_item.ToString();
            // item_quantidadeatual stays nullable in the payload, so null passes through as null
            // rather than zero.
            result.item_quantidadeatual = this.item_quantidadeatual;
			return result;
        }

        public PropostaItemFaturamentoAlterarAPI ParserToPropostaItemFaturamentoAlterarAPI()
        {
            var result = new PropostaItemFaturamentoAlterarAPI();

            result.propostaitemcontrato = this.propostaitemcontrato.ToString();
            result.id_documento = this.id_documento.ToString();
            result.linha_id = this.linha_id.ToString();
            result.item_id = this.item_id.ToString();
            result.item_owner = this.item_owner.ToString();
            result.item_quantidade = this.item_quantidade;
            result.item_valorunitario = this.item_valorunitario;
            result.item_desconto = this.item_desconto;
            result.item_valor_total = this.item_valor_total;
            result.id_documento_item = this.id_documento_item.ToString();
            result.item_quantidadeatual = this.item_quantidadeatual;
			return result;
        }

        public PropostaItemFaturamentoExcluirAPI ParserToPropostaItemFaturamentoExcluirAPI()
        {
            var result = new PropostaItemFaturamentoExcluirAPI();

            result.propostaitemcontrato = this.propostaitemcontrato.ToString();
			return result;
		}

        public PropostaItemFaturamentoEntity()
        {
        }
	}
}
