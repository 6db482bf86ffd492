/*
 * Describes rows of the vw_estoqueativobase view, one per product category key, each with code,
 * description and an integer quantity. Rows are ordered by codigo and shown as a tree through
 * categoriasuperior.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("vw_estoqueativobase", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public partial class EstoqueAtivoBaseEntity : YodaEntity
    {
        [Key]
        public Guid categoriadeproduto { get; set; }
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }
        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Integer)]
        public int quantidade { get; set; }
        [YodaViewTreeParent("categoriadeproduto")]
        public Guid? categoriasuperior { get; set; }

        // produto is read from the view but not displayed.
        public Guid? produto { get; set; }
    }
}
