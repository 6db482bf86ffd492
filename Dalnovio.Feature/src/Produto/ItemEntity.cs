/*
 * Maps each row of estoque.vw_itens_locacao to a YodaEntity whose text columns item,
 * especificacao, tipi and codigobarra carry display labels and filter markers, and whose required
 * produto Guid links the row to one ProdutoEntity through the Produto navigation property. Two
 * ascending sort options are declared: by item, which is the default, and by especificacao.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Código", new string[] {
                "item"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [YodaViewOrderByAttribute("Por Descrição", new string[] {
                "especificacao"}, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    [Table("vw_itens_locacao", Schema="estoque")]
    public class ItemEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("item")] Item,
            [Description("especificacao")] Especificacao,
            /// <summary>
            /// Names the Guid foreign-key property produto, not the Produto navigation property
            /// declared below.
            /// </summary>
            [Description("produto")] Produto
        }

        [Key()]
        public System.Guid id { get; set; }

        [YodaViewDisplayAttribute("Código", DataType=YodaDataType.Text)]
        [YodaViewFilteredAttribute("")]
        public string item { get; set; }

        [YodaViewDisplayAttribute("Descrição")]
        [YodaViewFilteredAttribute("")]
        public string especificacao { get; set; }

        [YodaViewDisplayAttribute("NCM")]
        [YodaViewFilteredAttribute("")]
        public string tipi { get; set; }

        [YodaViewDisplayAttribute("Código de Barras")]
        [YodaViewFilteredAttribute("")]
        public string codigobarra { get; set; }

        public System.Nullable<System.Guid> id_grupo { get; set; }

        // Not nullable, so every row must point at a product; id_grupo above is the only optional
        // reference in this class.
        public System.Guid produto { get; set; }

        [ForeignKey("produto")]
        public virtual ProdutoEntity Produto { get; set; }

        public ItemEntity()
        {
        }
    }
}
