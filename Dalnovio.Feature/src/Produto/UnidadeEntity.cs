/*
 * Maps estoque.unidades rows, keyed by the unidade Guid. The code and description columns carry
 * display labels and filter markers and drive the two ascending sorts, with code as the default.
 * ProdutoEntity reaches these rows through its unidadedemedida column.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Código", new string[] {
                "codigo"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [YodaViewOrderByAttribute("Por Descrição", new string[] {
                "descricao"}, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    [Table("unidades", Schema="estoque")]
    public class UnidadeEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("descricao")] Descricao
        }

        [Key()]
        public System.Guid unidade { get; set; }

        [YodaViewDisplayAttribute("Código", DataType=YodaDataType.Text)]
        [YodaViewFilteredAttribute("")]
        public string codigo { get; set; }

        [YodaViewDisplayAttribute("Descrição")]
        [YodaViewFilteredAttribute("")]
        public string descricao { get; set; }

        // A byte? holds null or a whole number from 0 to 255.
        public byte? decimais { get; set; }

        public System.Nullable<System.Guid> id_grupo { get; set; }
    }
}
