/*
 * Maps one line of a proposal document, read from the locacoes view, together with its links to
 * unit, product category, offer, catalog, contract and contract item, and works out the line's
 * totals when they are read. Three parser methods turn the entity into API payloads. The create
 * and change payloads copy the same fields, turning Guids into strings and enums into ints. The
 * delete payload carries only the key. The class-level order attributes offer three sortings of
 * the view, and sorting by linha_ordem is the default.
 */
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
	/// <summary>
	/// Line item read from a view, ordered by line position. linha_owner points to the parent
	/// line's documentoitem, which builds the tree.
	/// </summary>
	[Table(name: "vw_documentositens", Schema = "locacoes")]
	[YodaViewOrderByAttribute("Por Ordem", new string[] { "linha_ordem" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
	[YodaViewOrderByAttribute("Por Descrição", new string[] { "object_codigo", "linha_ordem" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
	[YodaViewOrderByAttribute("Por Frete", new string[] { "object_valor_frete" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
	public class PropostaItemEntity : YodaEntity
    {
		// Primary key of the line, and the value that child lines store in linha_owner to hang
		// beneath it.
		[Key]		
		public System.Guid documentoitem { get; set; }
		public Guid id_documento_associado { get; set; }
		public Guid? object_unidade { get; set; }
		public Guid? object_categoriaproduto { get; set; }
		public TipoLinha linha_tipo { get; set; }
		public int linha_ordem { get; set; }
		public Guid? linha_object { get; set; }
		// The tree attribute names documentoitem as the column this value refers to, so a line
		// sits under the line whose key it holds.
		[YodaViewTreeParentAttribute("documentoitem")]
		public Guid? linha_owner { get; set; }
		public string object_codigo { get; set; }

		// Description, quantity, unit value and discount are each marked for display and for
		// filtering in the view.
		[YodaViewDisplayAttribute("Descrição")]
		[YodaViewFilteredAttribute("")]
		public string object_descricao { get; set; }

		[YodaViewDisplayAttribute("Quantidade", DataType = YodaDataType.Numeric)]
		[YodaViewFilteredAttribute("")]
		public decimal object_quantidade { get; set; }

		[YodaViewDisplayAttribute("Valor Unitário", DataType = YodaDataType.Numeric)]
		[YodaViewFilteredAttribute("")]
		public decimal object_valor_unitario { get; set; }

		[YodaViewDisplayAttribute("Desconto", DataType = YodaDataType.Numeric)]
		[YodaViewFilteredAttribute("")]
		public decimal object_valor_desconto { get; set; }
		// Both tipocapitulo and tipo_owner start as Material in the constructor.
		public TipoItemProposta tipocapitulo { get; set; }
		public FinalidadeItemProposta finalidade { get; set; }
		public TipoItemProposta tipo_owner { get; set; }
		public Guid? catalogodeoferta { get; set; }
		public Guid? contratocomplemento { get; set; }
		public Guid? itemcontratocomplemento { get; set; }
		public bool complementado { get; set; }
		public string object_anotacao { get; set; }

		// The unit link is marked as a left join, with codigo and descricao listed to be retrieved
		// from it; both parsers read the unit code and description through this navigation.
		[ForeignKey("object_unidade")]
		[YodaViewForeignKeyRetriveAttribute("codigo")]
		[YodaViewForeignKeyRetriveAttribute("descricao")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual UnidadeEntity Unidade { get; set; }

		// Unlike Unidade, this link has no join-type attribute.
		[ForeignKey("object_categoriaproduto")]
		public virtual CategoriaProdutoEntity CategoriaProduto { get; set; }

		// Not mapped and never assigned in this class, so it stays null unless code outside this
		// class sets it.
		[NotMapped]
		public AreaNegocioEntity AreaNegocio { get; set; }

		// Not stored, but still exposed as a displayed numeric column.
		[NotMapped]
		[YodaViewDisplayAttribute("Valor Total", DataType = YodaDataType.Numeric)]
		public decimal ValorTotal
		{
			get {
				// Discount is an absolute amount taken from the whole line, not per unit. For
				// example, 3 × 10.00 − 5.00 = 25.00, and a discount larger than the gross gives a
				// negative total.
				return (this.object_quantidade * object_valor_unitario) - (object_valor_desconto);
			}
			
		}

		[NotMapped]
		public decimal PesoTotal
		{
			get
			{
				// For items priced by weight, quantity is read as the weight and the unit price as
				// the price per kilogram.
				return this.object_quantidade;
			}

		}

		// Read-only alias of object_valor_unitario, so a price per kilogram can only be changed
		// through the unit value.
		[NotMapped]
		public decimal PrecoKg
		{
			get
			{
				return this.object_valor_unitario;
			}

		}

		// Nullable even though the constructor sets zero, so a loaded row can still carry null
		// here; the parsers turn that null into zero.
		[YodaViewDisplayAttribute("Valor Frete", DataType = YodaDataType.Numeric)]
		[YodaViewFilteredAttribute("")]
		public decimal? object_valor_frete { get; set; }

		[NotMapped]
		public decimal? object_valor_frete_total
		{
			get
			{
				// Freight is per unit of quantity: 2.50 × 4 = 10.00. A null freight makes the
				// total null.
				return this.object_valor_frete * this.object_quantidade;
			}

		}

		// These stored columns are separate from the Unidade navigation, and neither parser reads
		// them.
		public string object_unidade_codigo { get; set; }
		public string object_unidade_descricao { get; set; }
		public string observacao_expedicao { get; set; }

		public Guid? imagem_complemento_id { get; set; }

		[ForeignKey("imagem_complemento_id")]
		public virtual ImagemComplementoEntity ImagemComplemento { get; set; }

		// Not copied into any of the three payloads.
		public Guid? contrato { get; set; }

		[YodaViewDisplayAttribute("Possui montagem", DataType = YodaDataType.Boolean)]
		public bool possui_montagem { get; set; }



		// The catalog key catalogodeoferta is sent in the payloads under the name catalogooferta.
		[ForeignKey("catalogodeoferta")]
		public virtual CatalogoOfertaEntity Catalogo { get; set; }

		[ForeignKey("contratocomplemento")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual ContratoEntity ContratoComplemento { get; set; }

		[ForeignKey("itemcontratocomplemento")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual ItemContratoEntity ItemContratoComplemento { get; set; }

		// The offer is reached through linha_object with a left join, retrieving its codigo and
		// descricao.
		[ForeignKey("linha_object")]
		[YodaViewForeignKeyRetriveAttribute("codigo")]
		[YodaViewForeignKeyRetriveAttribute("descricao")]
		[YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
		public virtual OfertaEntity Oferta { get; set; }

		// Defaults give a new line as a rental material with quantity one, no discount and zero
		// freight.
		public PropostaItemEntity()
        {
			tipocapitulo = TipoItemProposta.Material;
			tipo_owner = TipoItemProposta.Material;
			finalidade = FinalidadeItemProposta.Locacao;

			object_valor_desconto = decimal.Zero;
			object_quantidade = decimal.One;
			object_valor_frete = decimal.Zero;
		}

        // Builds the payload for creating a line by copying fields one by one; nothing is
        // validated, so the values go out exactly as they stand on the entity.
        public PropostaItemNovoAPI ParserToPropostaItemNovoAPI()
        {
            var result = new PropostaItemNovoAPI();

            // A non-null Guid renders in the default hyphenated form, for example 36 characters
            // such as xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx.
            result.documentoitem = this.documentoitem.ToString();
            result.id_documento_associado = this.id_documento_associado.ToString();
            // linha_tipo is passed through as the enum itself, while the three type fields below
            // are cast to int.
            result.linha_tipo = this.linha_tipo;
            result.linha_ordem = this.linha_ordem;
            // ToString on a null Guid? gives an empty string, not "null", so absent references
            // reach the payload as empty text.
            result.linha_object = this.linha_object.ToString();
            result.linha_owner = this.linha_owner.ToString();
            result.object_codigo = this.object_codigo;
            result.object_descricao = this.object_descricao;
            result.object_quantidade = this.object_quantidade;
            result.object_valor_unitario = this.object_valor_unitario;
            result.object_valor_desconto = this.object_valor_desconto;
            // The cast sends the underlying numeric value of each enum, so reordering or
            // renumbering the enum members changes what the receiver gets.
            result.tipocapitulo = (int)this.tipocapitulo;
            result.finalidade = (int)this.finalidade;
            result.tipo_owner = (int)this.tipo_owner;
            result.catalogooferta = this.catalogodeoferta.ToString();
            result.contratocomplemento = this.contratocomplemento.ToString();
            result.itemcontratocomplemento = this.itemcontratocomplemento.ToString();
            result.complementado = this.complementado;
            result.object_categoriaproduto = this.object_categoriaproduto.ToString();
            result.object_unidade = this.object_unidade.ToString();
            // The unit code and description come from the navigation, so they are null when
            // Unidade is not loaded, even if object_unidade is set.
            result.object_unidade_codigo = this.Unidade?.codigo;
            result.object_unidade_descricao = this.Unidade?.descricao;
            result.object_anotacao = this.object_anotacao;
			// A null freight is written back to the entity as zero before it is sent, so
			// conversion changes the entity's own state.
			if (!this.object_valor_frete.HasValue)
				this.object_valor_frete = (decimal)0;
			result.object_valor_frete = this.object_valor_frete.Value;
            result.observacao_expedicao = this.observacao_expedicao;
			return result;
        }

        // Builds the payload for changing a line and copies exactly the same fields as the create
        // payload, including the freight write-back, so any field added to one should be added to
        // the other.
        public PropostaItemAlterarAPI ParserToPropostaItemAlterarAPI()
        {
            var result = new PropostaItemAlterarAPI();

            result.documentoitem = this.documentoitem.ToString();
            result.id_documento_associado = this.id_documento_associado.ToString();
            result.linha_tipo = this.linha_tipo;
            result.linha_ordem = this.linha_ordem;
            result.linha_object = this.linha_object.ToString();
            result.linha_owner = this.linha_owner.ToString();
            result.object_codigo = this.object_codigo;
            result.object_descricao = this.object_descricao;
            result.object_quantidade = this.object_quantidade;
            result.object_valor_unitario = this.object_valor_unitario;
            result.object_valor_desconto = this.object_valor_desconto;
            result.tipocapitulo = (int)this.tipocapitulo;
            result.finalidade = (int)this.finalidade;
            result.tipo_owner = (int)this.tipo_owner;
            result.catalogooferta = this.catalogodeoferta.ToString();
            result.contratocomplemento = this.contratocomplemento.ToString();
            result.itemcontratocomplemento = this.itemcontratocomplemento.ToString();
            result.complementado = this.complementado;
            result.object_categoriaproduto = this.object_categoriaproduto.ToString();
            result.object_unidade = this.object_unidade.ToString();
            result.object_unidade_codigo = this.Unidade?.codigo;
            result.object_unidade_descricao = this.Unidade?.descricao;
            result.object_anotacao = this.object_anotacao;
			// As in the create path, a null freight becomes zero on the entity itself before
			// .Value is read, which is what keeps the read from throwing.
			if (!this.object_valor_frete.HasValue)
				this.object_valor_frete = (decimal)0;
			result.object_valor_frete = this.object_valor_frete.Value;
            result.observacao_expedicao = this.observacao_expedicao;
			return result;
        }

        // Builds the payload for deleting a line, which carries only the line's key and none of
        // the other fields.
        public PropostaItemExcluirAPI ParserToPropostaItemExcluirAPI()
        {
            var result = new PropostaItemExcluirAPI();

            result.documentoitem = this.documentoitem.ToString();
			return result;
		}
	}
}
